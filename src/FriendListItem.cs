using UnityEngine;

public class FriendListItem : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel stateLabel;
	public GameObject goBtn;
	public int index;
	public string code;

	public void Init(string friendName, int inIndex, string friendCode)
	{
		nameLabel.text = friendName;
		index = inIndex;
		code = friendCode;
		stateLabel.text = string.Empty;
		goBtn.SetActive(false);
		transform.parent = FriendListManager.instance.sv.GetComponentInChildren<UIGrid>().transform;
		transform.localScale = Vector3.one;
	}

	void SetCheck()
	{
		if (FriendListManager.instance.isTempFriendOns[index])
		{
			stateLabel.text = FriendListManager.instance.mapNames[FriendListManager.instance.tempFriendSevers[index]];
			goBtn.SetActive(true);
		}
	}

	void FinalCheck()
	{
		if (!FriendListManager.instance.isTempFriendOns[index])
			stateLabel.text = "Offline";
	}

	public void OnGo()
	{
		FriendListManager.instance.StartCoroutine(FriendListManager.instance.OnGoButton(index));
	}

	public void OnDel()
	{
		FriendListManager.instance.DelFriend(code);
		Destroy(gameObject);
	}
}
