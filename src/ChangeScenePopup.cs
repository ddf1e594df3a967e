using UnityEngine;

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
		PhotonNetwork.Disconnect();
		Application.LoadLevel(sceneName);
	}
}
