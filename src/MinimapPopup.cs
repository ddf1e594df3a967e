/*
 * Opens and closes the minimap popup by swapping the visibility of childObj and panelObj and
 * toggling GameManager's isGuiEnable flag. OnGoHome leaves the Photon session and loads the lobby
 * scene that matches the zombie mode.
 */
using UnityEngine;

public class MinimapPopup : MonoBehaviour {

	public GameObject childObj;
	public GameObject panelObj;

	public TweenAlpha ta;
	// Use this for initialization
	void Start () {
	
	}
	public void SetOn(){
		FriendListPopup.instans.OffFriendList ();
		childObj.SetActive (true);
		panelObj.SetActive (false);
		GameManager.instans.isGuiEnable = false;
		ta.ResetToBeginning ();
		ta.Play ();
	}
	public void SetOff(){
		childObj.SetActive (false);
		panelObj.SetActive (true);
		GameManager.instans.isGuiEnable = true;

		AdManager.instance.OnAd ();
	}

	#region 씬이동
	public void OnGoHome(){
		PhotonNetwork.Disconnect ();
		if(TagManager.instans.isZombiePlayer){
			Application.LoadLevel("LobbyScene_Zombie");
		}else{
			Application.LoadLevel("LobbyScene");
		}
	}
	#endregion
}
