/*
 * On click, leaves the Photon session, then loads the PointShop scene.
 */
using UnityEngine;

public class PointShopOpen : MonoBehaviour
{
	public void OnClick()
	{
		PhotonNetwork.Disconnect();
		Application.LoadLevel("PointShop");
	}
}
