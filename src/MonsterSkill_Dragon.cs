/*
 * Boss skill logic for a dragon, entered when MonsterControl sends OnAttackCheck. It makes a
 * weighted choice between a normal attack and four skills; each skill broadcasts an effect and
 * enters the Skill state through SetSkill. The other handlers spawn effects, toggle the breath
 * object, raise and lower the mesh, and end the skill through OnAttackFinish. With isZombie set,
 * effect names get a _Z suffix and thunder targets ZombiePlayer objects.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class MonsterSkill_Dragon : MonoBehaviour {

	private PhotonView photonView;
	public int attackIndex;
	private MonsterControl mc;
	public GameObject breathEffect;

	public GameObject meshObj;
	public GameObject sumObj;
	public bool isZombie;
	public ObscuredFloat skillDamege_1 = 10;
	private HingeJoint hj;
	/// <summary>
	/// Appended to effect names, so Dragon_Skill_1 becomes Dragon_Skill_1_Z in zombie mode.
	/// </summary>
	string zombieSuffix = string.Empty;
	// Use this for initialization
	void Awake () {
		mc = GetComponent<MonsterControl> ();
		photonView = GetComponent<PhotonView> ();
		hj = GetComponentInChildren<HingeJoint> ();

		// The breath object starts hidden; skill steps turn it on and off.
		OnBreath (false);
		if (isZombie) {
			zombieSuffix = "_Z";		
		}
	}
	void OnBreath(bool isOn){
		breathEffect.SetActive (isOn);
	}
	void OnAttackCheck(){
		// Random.Range(0,15) yields 0 to 14, giving weights of 4/15 normal attack, 3/15 skill 1,
		// 2/15 skill 2, 3/15 skill 3 and 3/15 skill 4.
		int rand = Random.Range (0, 15);
		if (rand < 4) {
			attackIndex = 0;
		} else if (rand < 7) {
			attackIndex = 1;		
		} else if (rand < 9) {
			attackIndex = 2;		 
		} else if (rand < 12) {
			attackIndex = 3;	
		} else {
			attackIndex = 4;		
		}
		
		if(attackIndex == 0){
			NomalAttack ();		
		}else if(attackIndex == 1){
			OnSkill1 ();
		}else if(attackIndex == 2){
			OnSkill2 ();
		}else if(attackIndex == 3){
			OnSkill3 ();
		}else if(attackIndex == 4){
			OnSkill4 ();
		}
	}

	void OnSkillAttack(int num){
		if (num == 1) {
			// Spawned 15 units ahead of the dragon along its facing.
			Instantiate(Resources.Load("Effect/Dragon_Skill_1"+zombieSuffix), transform.position + transform.forward * 15, transform.rotation);
		}
		else if (num == 2) {
			OnBreath(false);
		} else if (num == 3) {
			// The fire effect and the breath object turn on together; num 2 or OnSkillEnd turns
			// the breath off.
			Instantiate(Resources.Load("Effect/Dragon_SKill_Fire"+zombieSuffix), transform.position, transform.rotation);
			OnBreath(true);
		} else if (num == 4) {
			StartCoroutine(UpMesh(1.1f));
			Instantiate(Resources.Load("Effect/BossPowerAttackEffect_DragonFly"), transform.position, Quaternion.identity);
		}
	}
	void OnSkillEnd(){
		mc.OnAttackFinish ();
		OnBreath(false);
		// Clears the invulnerability that OnSkill4 sets.
		GetComponent<MonsterPhotonControl>().isUnbeatable = false;
	}

	void OnSkillEatFinish(){

		// Only the master tells the attached body's view to run RagdollDestroy, while every client
		// spawns the blood burst.
		if (hj.connectedBody != null) {

			if (PhotonNetwork.isMasterClient) {
				PhotonView pv = hj.connectedBody.GetComponentInParent<PhotonView> ();
				pv.RPC ("RagdollDestroy", PhotonTargets.All);
			}

			Instantiate (Resources.Load ("Effect/Blood_Explosion"), transform.position + transform.forward * 22 + Vector3.up * 7 + transform.right * 3, transform.rotation);
		}
		mc.OnAttackFinish ();
	}

	void OnEatAttack(){
		// With a skill target, the owner sends EatDie only to that target's owner. Without a
		// target, the skill simply ends.
		if (photonView.isMine && mc.skillTargetObj) {
			PhotonView pv = mc.skillTargetObj.transform.parent.GetComponent<PhotonView> ();
			pv.RPC ("EatDie", pv.owner, photonView.viewID);
		}
		else if (photonView.isMine) {
			mc.OnAttackFinish ();
		}
	}

	/// <summary>
	/// Raises the mesh 0.6 units per 0.03 s tick; with 1.1 s that is about 37 ticks, or roughly 22
	/// units.
	/// </summary>
	IEnumerator UpMesh(float timer){
		float t = timer;
		while(true){
			yield return new WaitForSeconds(0.03f);
			meshObj.transform.localPosition  = meshObj.transform.localPosition + Vector3.up * 0.6f;
			t -= 0.03f;
			if(t <= 0){
				break;
			}
		}
	}
	IEnumerator DownMesh(float timer){
		float t = timer;
		Instantiate(Resources.Load("Effect/BossPowerAttackEffect_DragonFly"), this.transform.position, Quaternion.identity);
		while(true){
			yield return new WaitForSeconds(0.03f);
			meshObj.transform.localPosition  = meshObj.transform.localPosition - Vector3.up * 0.6f;
			t -= 0.03f;
			if(t <= 0){
				break;
			}
		}
		// Snapping to zero removes any drift left over from the stepped movement.
		meshObj.transform.localPosition = Vector3.zero;
	}
	
	public void OnFly(){
	}
	public void OnDown(){
		StartCoroutine(DownMesh(1.1f));
	}
	public void OnCallThunder(){
		if(photonView.isMine)
			StartCoroutine (CallThunder());
	}
	public void OnBreathe(){
		mc.monsterState = ZombieMonsterState.Skill;
	}
	IEnumerator CallThunder(){
		
		// After 2.5 s, each player within 50 units gets a thunder effect broadcast, one array
		// entry every 0.5 s, walking from the end.
		yield return new WaitForSeconds(2.5f);
		GameObject[] players;
		if(!isZombie)
			 players = GameObject.FindGameObjectsWithTag ("Player");
		else
			players = GameObject.FindGameObjectsWithTag ("ZombiePlayer");
		
		int count = players.Length;
		while (count > 0) {
			// An exception in one iteration, such as touching a player destroyed during the waits,
			// is logged, and the loop continues.
			try{
				count --;
				if(Vector3.Distance(transform.position, players[count].transform.position) <= 50){

					// The effect appears 0.5 units above the player after a further 0.5 s delay on
					// each client.
					photonView.RPC ("OnEffectInstantiate", PhotonTargets.All, "Lighting_ThunderStrike_Dragon"+zombieSuffix, players[count].transform.position + Vector3.up * 0.5f, Quaternion.identity, 0.5f);
				}
			}catch{
				Debug.Log("CallThunder_Er");
			}
			yield return new WaitForSeconds (0.5f);
		}
		
	}

	void NomalAttack(){
		// Sent through SendMessage, so it reaches MonsterControl.AttackStart on this object.
		gameObject.SendMessage ("AttackStart", (SendMessageOptions.DontRequireReceiver));
	}
	
	void OnSkill1(){
		// Each skill broadcasts the same BossPowerAttackEffect with a 0.01 s delay before entering
		// its skill state.
		photonView.RPC ("OnEffectInstantiate", PhotonTargets.All, "BossPowerAttackEffect", transform.position, transform.rotation, 0.01f);
		mc.SetSkill (1);
	}
	
	void OnSkill2(){
		photonView.RPC ("OnEffectInstantiate", PhotonTargets.All, "BossPowerAttackEffect", transform.position, transform.rotation, 0.01f);
		mc.SetSkill (2);
	}
	
	//==============================================
	void OnSkill3(){
		photonView.RPC ("OnEffectInstantiate", PhotonTargets.All, "BossPowerAttackEffect", transform.position, transform.rotation, 0.01f);
		mc.SetSkill (3);
	}
	//==============================================
	void OnSkill4(){
		photonView.RPC ("OnEffectInstantiate", PhotonTargets.All, "BossPowerAttackEffect", transform.position, transform.rotation, 0.01f);
		mc.SetSkill (4);
		// Skill 4 also makes the monster ignore damage until OnSkillEnd clears the flag, and the
		// stream syncs the flag to other clients.
		GetComponent<MonsterPhotonControl> ().isUnbeatable = true;
	}
	
}
