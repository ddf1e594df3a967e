using UnityEngine;

public class FriendListPopup : MonoBehaviour
{
	public static FriendListPopup instans;
	public Transform gridObj;
	public GameObject listObj;
	public GameObject goodPopupObj;
	public UISprite listBtnSprite;
	public string btnSpriteName = "btn_friend";

	void Awake()
	{
		instans = this;
	}

	void OnDestroy()
	{
		instans = null;
	}

	public void OnFriendList()
	{
		listObj.SetActive(true);
		listBtnSprite.spriteName = btnSpriteName;
		SetListInfo();
	}

	public void OffFriendList()
	{
		listObj.SetActive(false);
	}

	public void OnGoodPopup()
	{
		goodPopupObj.SetActive(true);
	}

	public void SetBtnRed()
	{
		listBtnSprite.spriteName = btnSpriteName + "_red";
	}

	public void SetListInfo()
	{
		gridObj.GetComponent<UIGrid>().Reposition();
	}
}
