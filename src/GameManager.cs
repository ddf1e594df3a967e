using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameManager : MonoBehaviour
{
	public static GameManager instans;
	public ObscuredInt slot = 0;
	public bool isTeamChat = false;
	public bool isGuiEnable = true;
	public bool isMonsterZone = false;
	public float respawnTime = 5f;
	public string bossName;
	public Transform bossPos;
	public string monsterName;
	public Transform monsterPos;

	void Awake()
	{
		instans = this;
		slot = ObscuredPrefs.GetInt("Slot");
	}

	void OnDestroy()
	{
		instans = null;
	}

	public void Respawn()
	{
		StartCoroutine(RespawnDelay());
	}

	IEnumerator RespawnDelay()
	{
		DiePanel.instance.OnPanel();
		yield return new WaitForSeconds(respawnTime);
		DemoRPGMovement.instance.SpawnPlayer();
		DiePanel.instance.OffPanel();
		if (DemoRPGMovement.instance.dieObj)
			DemoRPGMovement.instance.dieObj.SendMessage("DestroyDieObject");
	}

	public void BossSummon()
	{
		PhotonNetwork.InstantiateSceneObject(bossName, bossPos.position, bossPos.rotation, 0, null);
	}

	public void OnZombieMonsterInstantiate()
	{
		PhotonNetwork.InstantiateSceneObject(monsterName, monsterPos.position, monsterPos.rotation, 0, null);
	}
}
