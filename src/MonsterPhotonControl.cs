/*
 * Handles the network side of a monster. The owner streams pose, HP, two animator values and
 * isUnbeatable, and other clients smooth toward the received pose. Damage RPCs spawn blood on
 * every client, but only the owner subtracts HP, clamped to 1 to 100 per hit. At zero HP it
 * requests a ragdoll, sends experience to the attacker's view, announces a boss victory and
 * destroys the networked object. It also plays animation triggers and sounds for MonsterControl
 * and spawns delayed effects.
 */
using UnityEngine;
using System.Collections;

public class MonsterPhotonControl : Photon.MonoBehaviour {

	private MonsterControl mc;
	// 참조 변수
	private Animator animt;
	
	public string ragdollName;
	
	public bool isBoss;
	public bool isUnbeatable;

	private PlayerSound playerSound;
	public float bloodRandomRange = 1;

	/// <summary>
	/// Holds the last received pose (on the owner, the current pose) that remote copies blend
	/// toward.
	/// </summary>
	private Vector3 correctPos = Vector3.zero;
	private Quaternion correctRot = Quaternion.identity;
	public float ragdollUpGap = 1;

	void Awake () {
		mc = GetComponent<MonsterControl>();
		animt = GetComponentInChildren<Animator>();
		playerSound = GetComponent<PlayerSound>();
	}
	void Start () {
		if(PhotonNetwork.isMasterClient){
			this.photonView.TransferOwnership (PhotonNetwork.masterClient);
		}
	}
	void Update () {
		//데이터 받기
		if (!photonView.isMine)
		{
			// Blending at rate 5 closes about 8% of the gap per frame at 60 fps.
			transform.position = Vector3.Lerp(transform.position, this.correctPos, Time.deltaTime * 5);
			transform.rotation = Quaternion.Lerp(transform.rotation, this.correctRot, Time.deltaTime * 5);
			
			// Gaps of 10 units or more snap to the target position instead of blending.
			if (Vector3.Distance (transform.position, correctPos) >= 10) {
				transform.position = this.correctPos;
			}
		}
		//---------------------------------------
		else{
			correctPos = transform.position;
			correctRot = transform.rotation;
		}
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		//데이터 보내기
		if (stream.isWriting)
		{
			// The write order must match the read order below, because values are read back by
			// position.
			stream.SendNext(transform.position);
			stream.SendNext(transform.rotation);
			stream.SendNext ((float)mc.currHp);
			stream.SendNext (animt.GetFloat ("Speed"));
			stream.SendNext (animt.GetBool ("IsEat"));
			stream.SendNext (isUnbeatable);
			correctPos = transform.position;
		}
		else 
		{
			correctPos = (Vector3)stream.ReceiveNext();
			correctRot = (Quaternion)stream.ReceiveNext();
			// On remote copies, HP comes only from this stream; the damage RPCs change it only on
			// the owner.
			mc.currHp = (float)stream.ReceiveNext();
			animt.SetFloat("Speed", (float) stream.ReceiveNext());
			animt.SetBool("IsEat", (bool) stream.ReceiveNext());
			isUnbeatable = (bool) stream.ReceiveNext();
		}
	}

	[PunRPC]
	void OnAnimSet(int animIndex)
	{
		mc.SetTriggerStyleInt(animIndex);
		// Index 2 plays the attack sound, and indices above 2 play list sound animIndex-3; for
		// example, 5 plays sound 2.
		if (animIndex == 2) {
			playerSound.AttackSoundPlayOneShot();
		}
		else if(animIndex>2){
			playerSound.ListSoundPlayOneShot(animIndex-3);
		}
	}
	
	[PunRPC]
	public void OnExpUp(int exp, bool finalAttacker,int animalCode, bool isBossDie = false){
	}
	[PunRPC]
	void OnAttackDam(float damage, int viewId){
		if (isUnbeatable) {
			return;
		}
		// Blood is offset by the same random value along world forward and left; for example, rand
		// 0.5 moves it 0.5 forward and 0.5 left.
		float rand = Random.Range (-bloodRandomRange, bloodRandomRange);
		if (isBoss) {
			Instantiate(Resources.Load("Effect/BloodEffect_L"), transform.position + Vector3.forward * rand + Vector3.left * rand, Quaternion.identity);
		}
		else{
			Instantiate(Resources.Load("Effect/BloodEffect"), transform.position + Vector3.forward * rand + Vector3.left * rand, Quaternion.identity);
		}

		// The currHp > 0 check stops hits that arrive after death from calling PlayerDie again.
		if (photonView.isMine && mc.currHp > 0) {
			float clampedDamage = damage;
			
			// Damage of 0.5 becomes 1 and 250 becomes 100, so each hit removes between 1 and 100
			// HP.
			if(clampedDamage <= 1){
				clampedDamage = 1;
			}
			else if(damage >= 100){
				clampedDamage = 100;
			}
			
			mc.currHp -= clampedDamage;
			if(mc.currHp <= 0){
				PlayerDie (viewId);
			}
		}
	}
	[PunRPC]
	void OnSkillDam(float damage, int viewId){
		if (isUnbeatable) {
			return;
		}
		float rand = Random.Range (-bloodRandomRange, bloodRandomRange);
		if (isBoss) {
			Instantiate(Resources.Load("Effect/BloodEffect_L"), transform.position + Vector3.forward * rand + Vector3.left * rand, Quaternion.identity);
		}
		else{
			Instantiate(Resources.Load("Effect/BloodEffect"), transform.position + Vector3.forward * rand + Vector3.left * rand, Quaternion.identity);
		}
		
		if (photonView.isMine && mc.currHp > 0) {
			float clampedDamage = damage;
			
			// Same clamp as in OnAttackDam: 0.5 becomes 1 and 250 becomes 100.
			if(clampedDamage <= 1){
				clampedDamage = 1;
			}
			else if(damage >= 100){
				clampedDamage = 100;
			}
			
			mc.currHp -= clampedDamage;
			if(mc.currHp <= 0){
				PlayerDie (viewId);
			}
		}
	}

	/// <summary>
	/// The ragdoll, reward and victory RPCs are sent before PhotonNetwork.Destroy removes this
	/// view.
	/// </summary>
	void PlayerDie(int viewId){
		photonView.RPC ("OnRagdoll", PhotonTargets.MasterClient);
		PhotonView otherPv = PhotonView.Find (viewId);
		if (otherPv)
			otherPv.RPC ("OnExpUp", otherPv.owner, (int)mc.exp, true, GetComponentInChildren<TagChange>().AnimalCode, isBoss);
		if (isBoss) {
			photonView.RPC ("BossDiePopup", PhotonTargets.All);
		}
		PhotonNetwork.Destroy (this.gameObject);
	}
	[PunRPC]
	public void BossDiePopup(){
		GameObject.Find ("VictoryPopup").SendMessage ("OpenSprite", SendMessageOptions.DontRequireReceiver);
	}

	[PunRPC]
	public void OnRagdoll(){
		// Runs on the master, which spawns a scene-owned ragdoll raised by ragdollUpGap.
		PhotonNetwork.InstantiateSceneObject ("Ragdolls/"+ragdollName, transform.position + Vector3.up * ragdollUpGap, transform.rotation, 0, null);
		
	}
	
	[PunRPC]
	public void OnEffectInstantiate(string name, Vector3 pos, Quaternion rot, float timer){
		// Each client instantiates the named effect locally after timer seconds.
		StartCoroutine (DelayEffect (timer, name, pos, rot));
	}
	private IEnumerator DelayEffect(float timer, string name, Vector3 pos, Quaternion rot)
	{
		yield return new WaitForSeconds(timer);
		Instantiate(Resources.Load("Effect/"+name), pos, rot);
	}
}
