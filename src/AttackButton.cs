using UnityEngine;

public class AttackButton : MonoBehaviour
{
	public GameObject callBackObject;

	void OnPress(bool isPressed)
	{
		if (callBackObject == null)
			return;
		callBackObject.SendMessage(isPressed ? "OnAttackButton" : "UpAttackBtn", SendMessageOptions.DontRequireReceiver);
	}
}
