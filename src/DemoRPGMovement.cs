using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DemoRPGMovement : MonoBehaviour
{
	public static DemoRPGMovement instance;
	public GameObject newPlayerObject;
	public GameObject friendObject;
	public GameObject petObj;
	public GameObject dieObj;
	public GameObject camObj;
	public Transform spRespawnPos;
	public bool isCamPlayer = false;
	public Vector2 camDist = new Vector2(15, 20);
	public float camOffset = 2;
	public bool isUpZombie = false;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	void OnJoinedRoom()
	{
		friendObject = PhotonNetwork.Instantiate(TagManager.instans.isZombiePlayer ? "ZombieFriendPhotonObject" : "FriendPhotonObject", Vector3.zero, Quaternion.identity, 0);
		SpawnPlayer();
		if (ObscuredPrefs.GetInt("Baby" + GameManager.instans.slot) >= 100)
			petObj = PhotonNetwork.Instantiate("Pet", spRespawnPos.position, Quaternion.identity, 0);
		ConnectAndJoinRandom cjr = FindObjectOfType<ConnectAndJoinRandom>();
		if (cjr)
			cjr.OnPropertyCheck();
		newPlayerObject.SendMessage("OnSystemChat");
		FindObjectOfType<LoadingPanel>().OffPanel();
	}

	public void SpawnPlayer()
	{
		SpawnPlayer(spRespawnPos);
	}

	void SpawnPlayer(Transform at)
	{
		string prefabPath = "Players/" + (int)TagManager.instans.MyAnimalCode + (isUpZombie ? "_Up" : "");
		newPlayerObject = PhotonNetwork.Instantiate(prefabPath, at.position, at.rotation, 0);
	}

	public void OnCamPlayerTarget()
	{
		camObj.SendMessage("Set_Camera_Target", newPlayerObject.transform);
		camObj.SendMessage("Set_Distance", camDist);
		camObj.SendMessage("SetTargetOffsetY", camOffset);
		isCamPlayer = true;
	}

	void DieObjectInstaniate(Vector3 pos)
	{
		dieObj = PhotonNetwork.Instantiate("DieObject", pos, Quaternion.identity, 0);
	}

	public void OnZombieUp()
	{
		isUpZombie = true;
		if (!newPlayerObject)
			return;
		Transform at = newPlayerObject.transform;
		newPlayerObject.GetComponent<PlayerPhotonControl>().OnZombieUp();
		SpawnPlayer(at);
	}

	public void OnPlayerToBoss(int animalCode, int killCode)
	{
		if (animalCode == TagManager.instans.MyAnimalCode && newPlayerObject)
			newPlayerObject.GetPhotonView().RPC("SetKing", PhotonTargets.All, true);
	}
}
