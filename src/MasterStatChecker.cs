/*
 * Reads stored integers keyed by "Master" + code + "/" + slot. slot is copied from GameManager in
 * Start, so any call made before Start uses slot 0.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MasterStatChecker : MonoBehaviour
{
    PhotonView photonView;
    int slot;
    void Awake()
    {

        photonView = GetComponent<PhotonView>();
    }

    // Use this for initialization
	void Start()
    {
        if(!photonView.isMine)
        {
            enabled = false;
        }
        
        slot = GameManager.instans.slot;
	}
	
    public int OnCheckMaster(int code)
    {
        return ObscuredPrefs.GetInt("Master" + code + "/" + slot);
    }
}
