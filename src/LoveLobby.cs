/*
 * Connects to Photon for a room whose name and host role come from saved preferences. Start builds
 * an id from the device identifier and the slot's player name, and uses it as user id, player name
 * and auth id. Each callback then creates the room if this device is the main user or joins it
 * otherwise, so a failed join tries again.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class LoveLobby : MonoBehaviour{

	public bool isInTarget=false;
	public bool isMainUser=false;
	public string roomName="Null";
	private int slot;
	private float timer=0;
	
	//test
	public string testStr;

	void Awake()
	{
		slot=ObscuredPrefs.GetInt ("Slot");
		roomName = ObscuredPrefs.GetString ("LoveRoomName");
		isMainUser = ObscuredPrefs.GetBool ("IsMain_Love");
	}
	
	// Use this for initialization
	void Start ()
	{
		string userId = (SystemInfo.deviceUniqueIdentifier + ObscuredPrefs.GetString("PlayerName"+slot));
		PhotonNetwork.player.userId=userId;
		PhotonNetwork.playerName=userId;
		PhotonNetwork.AuthValues=new AuthenticationValues{
			UserId=PhotonNetwork.playerName
		};
		PhotonNetwork.ConnectUsingSettings("LoveMap");
	}
	
	// Update is called once per frame
	void Update () {
		timer+=Time.deltaTime;
		if(timer>=30)
		{
			Debug.Log ("TimeOut");
		}
	}
	
	
	public virtual void OnConnectedToMaster()
	{
		Debug.Log("IN : OnConnectedToMaster");
		CheckMain();
	}
	
	
	public virtual void OnJoinedLobby()
	{
		Debug.Log("IN : OnJoinedLobby");
		CheckMain();
	}
	
	public virtual void OnPhotonJoinRoomFailed()
	{
		Debug.Log("IN : OnPhotonJoinRoomFailed");
		CheckMain();
	}
	
	void CheckMain()
	{
		if(isMainUser==true)
		{
			PhotonNetwork.CreateRoom(roomName);
		}
		else
		{
			PhotonNetwork.JoinRoom(roomName);
		}
	}
}
