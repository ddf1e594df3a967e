/*
 * Networked bite. On the biter, OnMagnet registers the bite with the target's BiteCheck, both
 * locally and through the target's owner. It then broadcasts SetMagnet so each client parents
 * point under a jaw point and follows the target. BiteDamage sends timed damage RPCs until the
 * local player is gone or two hits land, and DownPlayer frees the target and removes the object.
 */
using UnityEngine;
using System.Collections;

public class JawSet : Photon.MonoBehaviour
{
	public GameObject targetObj;
	public GameObject point;
	
	public int weight;
	public int jawNum;
	
	// 무는놈
	private PhotonView targetPv;
	private Transform ragdollTr;
	private int count;
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat damage = 0;
	
	private int pvId;
	private bool isDestroy;
	
	private Transform targetTr;
	
	void Start()
	{
		ragdollTr = GetComponentInChildren<Set_Ragdoll>().transform;
	}
	
	void Update()
	{
		// The owner removes the networked object once point has been destroyed, as DownPlayer
		// does; other clients keep following targetTr until that destroy reaches them.
		if(photonView.isMine && point == null)
		{
			PhotonNetwork.Destroy(gameObject);
			
		}
		else if(targetTr)
		{
			transform.rotation = targetTr.rotation;
			// Rotation snaps to the target, while position moves toward it by a Time.deltaTime
			// fraction each frame.
			transform.position = Vector3.Lerp(transform.position, targetTr.position, Time.deltaTime);
		}
	}
	
	IEnumerator BiteDamage()
	{
		yield return new WaitForSeconds(1);
		while(true)
		{
			if(DemoRPGMovement.instance.newPlayerObject == null)
			{
				DownPlayer();
				break;
			}
			
			if(targetPv)
			{
				// Damage grows with each hit: with damage 10, the first hit deals 10 + 0 = 10 and
				// the second deals 10 + 1*10*3 = 40.
				targetPv.RPC("OnAttackDam", PhotonTargets.All, damage + (count * damage * 3), pvId);
				
				count++;
			}
			
			
			if(count >= 2)
			{
				DemoRPGMovement.instance.newPlayerObject.SendMessage("OnUnBite", SendMessageOptions.DontRequireReceiver);
				break;
			}
			// The first hit comes after 1 second and the next after 15 more, so the second and
			// last hit lands about 16 seconds in.
			yield return new WaitForSeconds(15);
		}
	}
	
	public void OnMagnet(int _weight, GameObject target, float _damage, int vId)
	{
		weight = _weight;
		targetObj = target;
		targetPv = targetObj.GetPhotonView();
		pvId = vId;
		damage = _damage;
		// The local SetBite returns the jaw slot that SetMagnet maps to JawPoint1–3 on every
		// client; any other value leaves point's parent unchanged.
		jawNum = targetObj.GetComponent<BiteCheck>().SetBite(weight, photonView.viewID);

		targetObj.GetPhotonView().RPC("SetBite", targetObj.GetPhotonView().owner, weight, photonView.viewID);
		photonView.RPC("SetMagnet", PhotonTargets.All, target.GetPhotonView().viewID, jawNum);

		DemoRPGMovement.instance.camObj.SendMessage("Set_Camera_Target", target.transform);
		DemoRPGMovement.instance.camObj.SendMessage("Set_Distance", new Vector2(15, 20));
		DemoRPGMovement.instance.camObj.SendMessage("SetTargetOffsetY", 3);

		StartCoroutine(BiteDamage());
	}
	
	// 플레이어 호감압박도가 도달하였을때 타겟 풀어줌
	[PunRPC]
	public void DownPlayer()
	{
		// 잡아준 포인트 제거.
		Destroy(point);
		isDestroy = true;
		if(photonView.isMine)
		{
			targetObj.GetPhotonView().RPC("UnBite", targetObj.GetPhotonView().owner, weight, photonView.viewID);
			if(DemoRPGMovement.instance.newPlayerObject)
				DemoRPGMovement.instance.camObj.SendMessage("Set_Camera_Target", DemoRPGMovement.instance.newPlayerObject.transform);
			PhotonNetwork.Destroy(photonView);
		}
	}
	
	// 타겟 잡기 설정
	[PunRPC]
	public void SetMagnet(int viewID, int _jawNum)
	{
		GameObject target = PhotonView.Find(viewID).gameObject;
		transform.position = target.transform.position;
		transform.localRotation = Quaternion.identity;
		targetTr = target.transform;
		
		if(_jawNum == 1)
			point.transform.parent = target.GetComponent<BiteCheck>().JawPoint1.transform;
		else if(_jawNum == 2)
			point.transform.parent = target.GetComponent<BiteCheck>().JawPoint2.transform;
		else if(_jawNum == 3)
			point.transform.parent = target.GetComponent<BiteCheck>().JawPoint3.transform;
		point.transform.localPosition = Vector3.zero;
	}
	
}
