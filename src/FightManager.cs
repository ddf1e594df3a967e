using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class FightManager : MonoBehaviour
{
	public static FightManager instance;
	public string roomName = "Null";
	public bool isMainUser = false;
	private int slot;

	void Awake()
	{
		instance = this;
		slot = ObscuredPrefs.GetInt("Slot");
		roomName = ObscuredPrefs.GetString("FightRoomName");
		isMainUser = ObscuredPrefs.GetBool("IsMain_Fight");
	}

	void OnDestroy()
	{
		instance = null;
	}

	void Start()
	{
		string userId = SystemInfo.deviceUniqueIdentifier + ObscuredPrefs.GetString("PlayerName" + slot);
		PhotonNetwork.player.userId = userId;
		PhotonNetwork.playerName = userId;
		PhotonNetwork.AuthValues = new AuthenticationValues { UserId = PhotonNetwork.playerName };
		PhotonNetwork.ConnectUsingSettings("FightMap");
	}

	void OnJoinedLobby()
	{
		CheckMain();
	}

	void OnPhotonJoinRoomFailed()
	{
		CheckMain();
	}

	void CheckMain()
	{
		if (isMainUser)
			PhotonNetwork.CreateRoom(roomName);
		else
			PhotonNetwork.JoinRoom(roomName);
	}

	public void OnWin()
	{
		ObscuredPrefs.SetInt("PvPWin" + slot, ObscuredPrefs.GetInt("PvPWin" + slot) + 1);
		GameObject.Find("VictoryPopup").SendMessage("OpenSprite", SendMessageOptions.DontRequireReceiver);
	}
}
