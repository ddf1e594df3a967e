/*
 * Optionally restores the slot's saved map index to the home value, then leaves the Photon session
 * and loads the named scene.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class NextMapButton : MonoBehaviour 
{
	public string mapName;
	public bool isReturnHome;

	public void OnClick()
	{
		if (isReturnHome)
			ObscuredPrefs.SetInt("MapSelectIndex" + ObscuredPrefs.GetInt("Slot"), ObscuredPrefs.GetInt("MapIndex" + GameManager.instans.slot));

		PhotonNetwork.Disconnect();
		Application.LoadLevel(mapName);
	}
}
