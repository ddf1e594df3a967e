/*
 * Scene singleton for three panels: the death panel, restarted through any ResetToBeginning and
 * Play receivers on it; the disconnect panel; and a popup shown after disconnecting from Photon.
 */
using UnityEngine;

public class DiePanel : MonoBehaviour 
{
	public GameObject obj;
	public GameObject netObj;
	public GameObject heckObj;

	public static DiePanel instance;

	public void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		// The instance is cleared on destroy, so callers see null rather than a destroyed panel.
		instance = null;
	}

	public void OnPanel()
	{
		obj.SetActive(true);
		obj.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
		obj.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
	}

	public void OffPanel()
	{
		obj.SetActive(false);
	}

	public void OnDisconnectPanel()
	{
		netObj.SetActive(true);
	}

	// 핵 해킹 감지
	public void OnHeckPopup()
	{
		PhotonNetwork.Disconnect();
		heckObj.SetActive(true);
	}
}
