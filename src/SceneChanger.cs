using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class SceneChanger : MonoBehaviour
{
	public string[] sceneNames;
	public float delayTime = 1f;

	public IEnumerator DelayStart()
	{
		yield return new WaitForSeconds(delayTime);
		int slot = ObscuredPrefs.GetInt("Slot");
		Application.LoadLevel(sceneNames[ObscuredPrefs.GetInt("MapSelectIndex" + slot)]);
	}
}
