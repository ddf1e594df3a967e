/*
 * The wing effect starts hidden. OnOffWing(true) shows it only after SetOnEffect_Wing has set the
 * flag, and OnOffWing(false) hides it without clearing that flag.
 */
using UnityEngine;

public class CharacterEffectSetting : MonoBehaviour {

    public GameObject wingEffectObj;

    bool isEffectOn = false;
    void Awake()
    {
        wingEffectObj.SetActive(false);
    }
    void SetOnEffect_Wing()
    {
        isEffectOn = true;
        wingEffectObj.SetActive(true);
    }

    void OnOffWing(bool isOn)
    {
        if(isEffectOn && isOn)
        {
            wingEffectObj.SetActive(true);
        }
        else
        {
            wingEffectObj.SetActive(false);
        }
        
    }
}
