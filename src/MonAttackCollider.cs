/*
 * A child trigger that feeds the parent MonsterControl's targetObj. The first collider tagged EN,
 * TE, MY or ZEN to enter or stay becomes the target, and the target is cleared only when that same
 * collider exits.
 */
using UnityEngine;

public class MonAttackCollider : MonoBehaviour {

	public MonsterControl mc;
	
	// 컴포넌트를 추출하고 변수의 초기값을 설정
	void Awake ()
	{
		// 부모 객체의 컴포넌트를 추출
		this.mc = this.transform.parent.GetComponent<MonsterControl>();
	}

	void OnTriggerEnter(Collider coll)
	{
		if(coll.CompareTag("EN")||coll.CompareTag("TE")||coll.CompareTag ("MY")|| coll.CompareTag ("ZEN")){
			if(mc.targetObj==null){
				mc.targetObj = coll.gameObject;
			}
		}
	}
	void OnTriggerExit(Collider coll)
	{
		if(mc.targetObj==coll.gameObject){
			mc.targetObj = null;
		}
	}
	void OnTriggerStay(Collider coll)
	{
		if(coll.CompareTag("EN")||coll.CompareTag("TE")||coll.CompareTag ("MY")|| coll.CompareTag ("ZEN")){
			if(mc.targetObj==null){
				mc.targetObj = coll.gameObject;
			}
		}
	}
}
