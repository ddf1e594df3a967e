using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class SceneChanger : MonoBehaviour
{
	public string[] SceneNames;

	public IEnumerator DelayStart()
	{
		yield return new WaitForSeconds(1);
		int slot = ObscuredPrefs.GetInt("Slot");
		Application.LoadLevel(SceneNames[ObscuredPrefs.GetInt("MapSelectIndex" + slot)]);
	}
}
