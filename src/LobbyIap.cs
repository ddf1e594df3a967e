/*
 * Lobby slot-purchase screen. Start loads store prices, OnSlotBuy adds 20 to reach the product
 * index (slot 1 buys product 21), and onPurchased subtracts 20 again for LobbyManager.
 */
using UnityEngine;

public class LobbyIap : MonoBehaviour
{
	int selectedItemIndex;
	const string DLC_ID = "episode2";
	private int selNum = -1;
	
	public Font font;
	
	public static LobbyIap instance;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		IAPManager.instance.OnSetPrice();
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	public void onPurchased()
	{
		LobbyManager.instance.OnSetSlotBuy(selNum - 20);
	}
	
	public void OnSlotBuy(int index)
	{
		selNum = index + 20;
		IAPManager.instance.OnBuySlot(selNum);
	}

	public void OnBack()
	{
		Application.LoadLevel("LobbyScene");
	}
}
