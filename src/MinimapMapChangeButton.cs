/*
 * A map selection button. Start highlights it when its index equals the slot's saved MapIndex. A
 * click saves the index as MapSelectIndex, then disconnects from Photon and loads SceneChanger.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MinimapMapChangeButton : MonoBehaviour {

	public int index;
	public string mapName = "Map_EthnicConfrontation";

	// Use this for initialization
	void Start () {
		int mapIndex = ObscuredPrefs.GetInt ("MapIndex"+GameManager.instans.slot);
		if (index == mapIndex) {
			UISprite sprite = GetComponentInChildren<UISprite>();
			sprite.spriteName = sprite.spriteName + "1";
		}
		// This remapping runs after the highlight check, so the highlight compares against 11
		// while a click saves 112.
		if (index == 11&&TagManager.instans.isZombiePlayer) {
			index = 112;
		}
	}
	void OnClick(){
		int mapChagneNum = ObscuredPrefs.GetInt("MapChangeCount"+GameManager.instans.slot)+1;
		// The per-slot change count stops growing once the incremented value would reach 10000.
		if(mapChagneNum < 10000){
			ObscuredPrefs.SetInt("MapChangeCount"+GameManager.instans.slot,mapChagneNum);
		}
		ObscuredPrefs.SetInt ("MapSelectIndex"+GameManager.instans.slot, index);
		PhotonNetwork.Disconnect ();
		Application.LoadLevel ("SceneChanger");
	}
}
