using UnityEngine;

public class ExpMoveManager : MonoBehaviour
{
	public static ExpMoveManager instance;
	public UILabel expLabel;
	public GameObject expObj;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	public void OnExp(int exp)
	{
		expLabel.text = "+" + exp + " Exp";
		expObj.SetActive(true);
		expObj.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
		expObj.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
	}
}
