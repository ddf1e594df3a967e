using UnityEngine;

public class CallBackButton : MonoBehaviour
{
	public GameObject callBackObject;
	public string callBackName;

	void OnClick()
	{
		if (callBackObject != null)
			callBackObject.SendMessage(callBackName, SendMessageOptions.DontRequireReceiver);
	}
}
