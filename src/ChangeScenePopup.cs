using UnityEngine;
using System.Collections;

public class ChangeScenePopup : MonoBehaviour
{
	public static ChangeScenePopup instance;
	public bool isNext = false;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	public void OnNextScene(string sceneName)
	{
		if (isNext)
			return;
		isNext = true;
		StartCoroutine(NextScene(sceneName));
	}

	IEnumerator NextScene(string sceneName)
	{
		yield return new WaitForSeconds(1);
		PhotonNetwork.Disconnect();
		Application.LoadLevel(sceneName);
	}
}
