/*
 * Runs a two-team battle where each team shares one health pool, shown as two gauge fills from the
 * local player's side. The master client counts down the start timer. OnPhotonSerializeView
 * carries both health values, the end flag, the start flag and the timer to the other clients,
 * whose Update then opens the walls once. SetDamage lowers a team's health and, at zero, calls
 * WinTeam on every client, which grants experience and points scaled by the enemy health first
 * seen in serialization.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class ChampionsMapManager : Photon.MonoBehaviour {

	public static ChampionsMapManager instance;


	public ObscuredFloat teamHp_A=100;
	public ObscuredFloat teamHp_B=100;

	public UISprite hp_My;
	public UISprite hp_En;

	
	/// <summary>
	/// Start copies this into both team health values, so the 100 set above is replaced before
	/// play.
	/// </summary>
	private ObscuredFloat maxHp=500;
	
	public bool isATeam=false;
	private bool isEnemyHpRecorded=false;
	
	public GameObject statue_Meat;
	public GameObject statue_Grass;
	/// <summary>
	/// Enemy team health captured on the first serialization pass; WinTeam scales both rewards by
	/// it.
	/// </summary>
	private ObscuredFloat recordedEnemyHp=0;
	private ObscuredBool isStart=false;
	private ObscuredFloat startTime=30;

	public bool isGameEnd=false;

	private MapInfo mapInfo;
	
	private bool isStartOk=false;

	public GameObject[] walls;

	void Awake()
	{
		instance=this;
	}
	
	void OnDestroy ()
	{
		instance=null;
	}
	
	void Update()
	{
				// Only the master client advances the countdown; other clients receive startTime
				// and isStart through OnPhotonSerializeView.
				if (isStart == false)
				{
							if(PhotonNetwork.isMasterClient==true)
							{
									startTime-=Time.deltaTime;
									if(startTime<=0)
									{
										
										isStart=true;
									}
							}
							mapInfo.SetTimer(startTime);
				}
				// isStartOk makes OnSetStart run a single time once the start flag turns true.
				if (isStartOk == false && isStart==true) 
				{
						OnSetStart ();
				}
	}

	void OnSetStart ()
	{
			isStartOk = true;
			walls [0].SetActive (false);
			walls [1].SetActive (false);
			mapInfo.OnStart();
			PhotonNetwork.room.visible=false;
	}
	void Start ()
	{
		hp_My=GameObject.Find("ChampionsGauge_My").GetComponent<UISprite>();
		hp_En=GameObject.Find("ChampionsGauge_En").GetComponent<UISprite>();
		mapInfo=GameObject.Find ("MapInfoPopup").GetComponent<MapInfo> ();
		
		
		// Animal codes below 20 put the local player on team A; all others are on team B.
		if(TagManager.instans.MyAnimalCode < 20)
		{
			isATeam=true;
		}
		else
		{
			isATeam=false;
		}
		teamHp_A=maxHp;
		teamHp_B=maxHp;
		
		// The "My" gauge shows the local player's team, so the two values swap by side; e.g. 250
		// of 500 health gives a fill of 0.5.
		if(isATeam==true)
		{
			hp_My.fillAmount=teamHp_A/maxHp;
			hp_En.fillAmount=teamHp_B/maxHp;
		}
		else
		{
			hp_My.fillAmount=teamHp_B/maxHp;
			hp_En.fillAmount=teamHp_A/maxHp;
		}


	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{

		// The reader takes values in exactly the order they are sent here, so both branches must
		// change together.
		if (stream.isWriting)
		{
			stream.SendNext((float)teamHp_A);
			stream.SendNext((float)teamHp_B);
			stream.SendNext(isGameEnd);
			stream.SendNext((bool)isStart);
			stream.SendNext((float)startTime);
			// On the first call this records the other team's current health, on the writing and
			// reading side alike.
			if(isEnemyHpRecorded==false)
			{
				if(isATeam==false)
				{
						recordedEnemyHp=teamHp_A;
				}
				else
				{

						recordedEnemyHp=teamHp_B;
				}
				isEnemyHpRecorded=true;
			}
			
			if(isATeam==true)
			{

				hp_My.fillAmount=teamHp_A/maxHp;
				hp_En.fillAmount=teamHp_B/maxHp;
			}
			else
			{

				hp_My.fillAmount=teamHp_B/maxHp;
				hp_En.fillAmount=teamHp_A/maxHp;
			}

		}
		else
		{
			teamHp_A=(float)stream.ReceiveNext();
			teamHp_B=(float)stream.ReceiveNext();
			isGameEnd=(bool)stream.ReceiveNext();
			isStart=(bool)stream.ReceiveNext();
			startTime=(float)stream.ReceiveNext();

			if(isEnemyHpRecorded==false)
			{		
					if(isATeam==false)
					{		
							recordedEnemyHp=teamHp_A;
							
					}
					else
					{
							recordedEnemyHp=teamHp_B;
					}
				isEnemyHpRecorded=true;
			}
			if(isATeam==true)
			{
				hp_My.fillAmount=teamHp_A/maxHp;
				hp_En.fillAmount=teamHp_B/maxHp;
			}
			else
			{
				
				hp_My.fillAmount=teamHp_B/maxHp;
				hp_En.fillAmount=teamHp_A/maxHp;
			}
		
		}
	}
	
	public void SetDamage(float damage, bool isATeamDam)
	{
			// Damage is ignored after WinTeam has set the end flag.
			if(isGameEnd==true)return;
		// isATeamDam true damages team A, and A at zero or below makes team B the winner (false
		// passed to WinTeam); team B damage works the other way round.
		if(isATeamDam == true)
		{

				teamHp_A-=damage;
				if(teamHp_A<=0)
				{
					photonView.RPC("WinTeam", PhotonTargets.All, false);

					PhotonNetwork.room.visible=false;
				}
		}
		if(isATeamDam == false)
		{

				teamHp_B-=damage;
				if(teamHp_B<=0)
				{
						photonView.RPC("WinTeam", PhotonTargets.All, true);
						
						PhotonNetwork.room.visible=false;
				}
		}
		
		if(isATeam==true)
		{
			hp_My.fillAmount=teamHp_A/maxHp;
			hp_En.fillAmount=teamHp_B/maxHp;
		}
		else
		{
			hp_My.fillAmount=teamHp_B/maxHp;
			hp_En.fillAmount=teamHp_A/maxHp;
		}

	}
	
	[PunRPC]
	void WinTeam(bool isATeamWinner)
	{
		isGameEnd=true;
		if(isATeam==isATeamWinner)
		{
			int point=3000;
			
			// Winner reward is 3000 scaled by recorded enemy health over max, truncated, with a
			// floor of 200; e.g. recorded 500 gives 3000, 250 gives 1500, and 0 gives 200.
			point=(int)((recordedEnemyHp/maxHp)*point);
			
			if(point<=200)
			{
				point =200;
			}
			
			// Experience and points add up under keys suffixed with the active save slot.
			ObscuredPrefs.SetLong("exp"+GameManager.instans.slot,ObscuredPrefs.GetLong("exp"+GameManager.instans.slot)+point);
			ObscuredPrefs.SetLong("Point"+GameManager.instans.slot,ObscuredPrefs.GetLong("Point"+GameManager.instans.slot)+point);
			
			ExpMoveManager.instance.OnExp(point);
			
			
			int winCount = ObscuredPrefs.GetInt("ChampionsBattleWin"+GameManager.instans.slot)+1;
			ObscuredPrefs.SetInt("ChampionsBattleWin"+GameManager.instans.slot,winCount);
			
			
			
			GameObject.Find ("VictoryPopup").SendMessage("OpenSprite", SendMessageOptions.DontRequireReceiver);
			// Only the winning side leaves the map through DelayEnd.
			StartCoroutine(DelayEnd());
		}
		else
		{
			int point =1500;
			
			// Loser reward is 1500 times the share of enemy health removed since it was recorded;
			// e.g. recorded 500 and now 200 gives 300/500*1500 = 900, with a floor of 100.
			if(isATeam == false)
				point=(int)((recordedEnemyHp-teamHp_A)/maxHp*point);
			else
				point=(int)((recordedEnemyHp-teamHp_B)/maxHp*point);
			
			
			if(point <= 100)
			{
				point =100;
			}
			
			ObscuredPrefs.SetLong("exp"+GameManager.instans.slot,ObscuredPrefs.GetLong("exp"+GameManager.instans.slot)+point);
			ObscuredPrefs.SetLong("Point"+GameManager.instans.slot,ObscuredPrefs.GetLong("Point"+GameManager.instans.slot)+point);
			
			ExpMoveManager.instance.OnExp(point);
			
			GameObject.Find ("VictoryPopup").SendMessage("OpenLoseSprite", SendMessageOptions.DontRequireReceiver);
		
		}
		
		if(isATeamWinner==true)
		{
			statue_Meat.SendMessage("SetBroken", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			statue_Grass.SendMessage("SetBroken", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	IEnumerator DelayEnd()
	{
		// After six seconds, sends OnClick to Change_Popup, doing nothing if it has no receiver.
		yield return new WaitForSeconds(6.0f);
		
		GameObject.Find ("Change_Popup").SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

}
