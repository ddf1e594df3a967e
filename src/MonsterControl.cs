/*
 * Runs a networked monster's AI on the Photon owner. Every findDelay seconds it picks a
 * moveTargetObj among objects with targetTag. It walks there with the NavMeshAgent, or stops and
 * faces the target within StopDist. Once attackTimer runs out and a child trigger has set
 * targetObj, it starts an attack, or for bosses sends OnAttackCheck to a skill script. Attack and
 * Skill states freeze movement until OnAttackFinish returns to Idle. Every client pushes the HP
 * ratio to a spawned HP bar.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

 public class MonsterControl : MonoBehaviour {
	public ZombieMonsterState monsterState;

	public bool isBoss;
	public float findDelay = 10;
	public float StopDist = 5;
	public ObscuredFloat attackSpeed = 5;
	public ObscuredFloat damage = 20;

	public ObscuredFloat maxHp = 20;
	public ObscuredFloat currHp = 20;
	
	public ObscuredInt exp = 1500;

	//참조변수
	[HideInInspector]
	public Animator animt;

	/// <summary>
	/// Default search tag; Awake switches it to ZombiePlayer when isNomalBoss is set.
	/// </summary>
	private string targetTag = "Player";
	private PhotonView photonView;

	/// <summary>
	/// Seconds until the next target search; Update counts it down on every client and clamps it at
	/// zero.
	/// </summary>
	private float playerFindTimer;

	public GameObject targetObj;
	public GameObject skillTargetObj;
	public GameObject moveTargetObj;
	private float attackTimer;
	[HideInInspector]
	public Transform transform;
	[HideInInspector]
	public UnityEngine.AI.NavMeshAgent nv;

	public GameObject NameUiObj;
	public bool isNomalBoss;
	
	void Awake(){
		transform = GetComponent<Transform>();
		animt = GetComponentInChildren<Animator>();
		photonView = GetComponent<PhotonView>();
		nv = GetComponent<UnityEngine.AI.NavMeshAgent> ();
		if (isNomalBoss) {
			targetTag = "ZombiePlayer";
		}
	}
	void Start(){
		// Gives a 3 second delay before the first attack can start.
		attackTimer = 3;
		// The HP bar is a separate scene object, so OnDestroy has to remove it together with the
		// monster.
		NameUiObj = (GameObject)Instantiate (Resources.Load ("MonsterHpUi"), Vector3.zero, Quaternion.identity);
		NameUiObj.SendMessage ("OnSetTarget", gameObject, SendMessageOptions.DontRequireReceiver);
		GetComponent<UiTargetFollow>().targetUi = NameUiObj.transform;

		if (isNomalBoss) {
			NameUiObj.SendMessage ("SetRedSprite", SendMessageOptions.DontRequireReceiver);
		}
	}
	void OnDestroy(){
		if (NameUiObj) {
			Destroy(NameUiObj);
		}
	}
	// Update is called once per frame
	void Update () {

		// An ownerless view is handed to the master client so that some client keeps running the
		// AI.
		if (photonView.owner == null) {
			photonView.TransferOwnership (PhotonNetwork.masterClient);
		}
		if (photonView.isMine) {
			//타겟 제거***********************************************
			if(moveTargetObj==null){
				playerFindTimer = 0;
			}
			if(monsterState != ZombieMonsterState.Attack && monsterState != ZombieMonsterState.Skill){
				//타겟 찾기***********************************************
				if(playerFindTimer <= 0){
					GameObject[] playerList = GameObject.FindGameObjectsWithTag(targetTag);
					// A coin flip decides whether the list is scanned from the end or the start.
					// Bosses take the first player at least 40 units away, others the first within
					// 40. For example, with players at 10 and 50 units, a boss picks the one at
					// 50.
					int rand = Random.Range(0,2);
					if(rand ==0 ){
						for(int i = playerList.Length-1;i >= 0 ; i--){
							if(isBoss){
								if(playerList[i] && Vector3.Distance(playerList[i].transform.position,transform.position) >= 40){
									moveTargetObj = playerList[i];
									break;
								}
							}
							else if(playerList[i] && Vector3.Distance(playerList[i].transform.position,transform.position) <= 40){
								moveTargetObj = playerList[i];
								break;
							}
						}
					}
					else{
						for(int i = 0;i < playerList.Length ; i++){
							if(isBoss){
								if(playerList[i] && Vector3.Distance(playerList[i].transform.position,transform.position) >= 40){
									moveTargetObj = playerList[i];
									break;
								}
							}
							else if(playerList[i] && Vector3.Distance(playerList[i].transform.position,transform.position) <= 40){
								moveTargetObj = playerList[i];
								break;
							}
						}
					}
					
					// If no candidate qualified, this falls back to any object with the tag, which
					// is null when none exist.
					if(moveTargetObj==null){
						moveTargetObj = GameObject.FindGameObjectWithTag(targetTag);
					}
					playerFindTimer = findDelay;
				}
			}
			//공격 딜레이 / 이동
			if(attackTimer <= 0){
				if(targetObj){
					AttackCheck();
				}
			}
			if(monsterState != ZombieMonsterState.Attack && monsterState != ZombieMonsterState.Skill){
				if(attackTimer > 0){
					attackTimer -=Time.deltaTime;
				}
				if(moveTargetObj){
					// Within StopDist (default 5) the agent is disabled and the monster turns to
					// face the target horizontally only, because lookPos keeps the monster's own
					// y.
					if(Vector3.Distance(moveTargetObj.transform.position ,transform.position) <= StopDist){
						monsterState = ZombieMonsterState.Idle;
						Vector3 lookPos = moveTargetObj.transform.position;
						lookPos.y = transform.position.y;
						transform.LookAt(lookPos);
						MoveStop();
					}
					else{
						// The agent is re-enabled here because MoveStop disables it.
						nv.enabled = true;
						monsterState = ZombieMonsterState.Move;
						nv.SetDestination(moveTargetObj.transform.position);
						animt.SetFloat("Speed",1);
					}
				}
				else{
					monsterState = ZombieMonsterState.Idle;
					MoveStop();
				}
			}
			else
			{
				MoveStop();
			}
		}
		//타이머
		playerFindTimer -= Time.deltaTime;
		if(playerFindTimer < 0){
			playerFindTimer = 0;
		}

		//체력바 연계
		NameUiObj.SendMessage ("SetHpFill", ((float)currHp / maxHp), SendMessageOptions.DontRequireReceiver);
	}

	public void MoveStop(){
		nv.enabled = false;
		animt.SetFloat("Speed",0);
	}

	/// <summary>
	/// Bosses delegate to a skill component that answers OnAttackCheck, such as
	/// MonsterSkill_Dragon.
	/// </summary>
	public void AttackCheck(){
		if (!isBoss) {
			AttackStart ();
		} else {
			//스킬발동
			gameObject.SendMessage ("OnAttackCheck", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void AttackStart(){
		monsterState = ZombieMonsterState.Attack;
		// Index 2 is the normal attack: OnAnimSet on every client fires AnimT_2 and plays the
		// attack sound.
		photonView.RPC ("OnAnimSet", PhotonTargets.All, 2);
		attackTimer = attackSpeed;
		if(targetObj){
			moveTargetObj = targetObj;
		}
	}
	/// <summary>
	/// Only the owner applies damage, and it passes this view's ID to OnAttackDam as the attacker.
	/// </summary>
	public void OnAttack()
	{	// 자신이 생성한 객체가 아니라면 공격하지 못하도록 리턴 처리
		if(!photonView.isMine) {
			return;
		}
		if(targetObj){
			PhotonView pv = targetObj.transform.parent.GetComponent<PhotonView>();
			pv.RPC ("OnAttackDam", PhotonTargets.All, (float)damage, photonView.viewID);
		}

	}
	public void OnAttackFinish(){
		monsterState = ZombieMonsterState.Idle;
	}
	/// <summary>
	/// Skill n maps to animation index n+2; for example, skill 1 fires AnimT_3 and OnAnimSet plays
	/// list sound 0.
	/// </summary>
	public void SetSkill(int skillIndex){
		monsterState = ZombieMonsterState.Skill;
		photonView.RPC ("OnAnimSet", PhotonTargets.All, skillIndex+2);
		attackTimer = attackSpeed;
		if(skillTargetObj){
			moveTargetObj = skillTargetObj;
		}
	}


	
	public void SetTriggerStyleInt(int inState){
		animt.SetTrigger ("AnimT_"+inState.ToString());
	}
}
