/*
 * Runs the tutorial once. Awake sends returning players to the lobby, otherwise marks the tutorial
 * seen and stores the current time. Each click shows the next object in objs, and after the last
 * one it turns sound on and loads character creation.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class Tutorial : MonoBehaviour
{

    public int index;
    public GameObject[] objs;

    void Awake()
    {
        
        if(ObscuredPrefs.GetBool("IsTuto"))
            Application.LoadLevel("LobbyScene");
        else
        {
            ObscuredPrefs.SetBool("IsTuto", true);
            ObscuredPrefs.SetString("SaveLastTime", System.DateTime.Now.ToString());
        }
    }


    void OnClick()
    {
        // Advancing before the bounds check means a click reveals objs[index + 1], and once the
        // array runs out, creation loads.
        index++;
        if (objs.Length > index)
        {
            objs[index].SetActive(true);
        }
        else
        {
            ObscuredPrefs.SetBool("isSoundOn", true);
            Application.LoadLevel("PlayerCreateScene");
        }
    }
}
