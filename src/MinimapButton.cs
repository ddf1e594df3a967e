/*
 * A click sends SetOn to the minimap object, then calls AdManager.OffAd.
 */
using UnityEngine;

public class MinimapButton : MonoBehaviour {

    public GameObject minimapP;

    void OnClick()
    {
        minimapP.SendMessage("SetOn", SendMessageOptions.DontRequireReceiver);

        AdManager.instance.OffAd();


    }
}
