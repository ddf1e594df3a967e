/*
 * A child trigger that fills the parent MonsterControl's skillTargetObj. The first collider tagged
 * EN, TE, MY or ZEN to enter or stay becomes the skill target, and it is cleared only when that
 * same collider exits. SetSkill and the dragon's eat attack read it.
 */
using UnityEngine;

public class MonsterSkillCollider : MonoBehaviour {

	public MonsterControl mc;

	private bool isZombiePlayer;
	
	// 컴포넌트를 추출하고 변수의 초기값을 설정
	void Awake ()
	{
		// 부모 객체의 컴포넌트를 추출
		this.mc = this.transform.parent.GetComponent<MonsterControl>();
	}
	void Start(){
		isZombiePlayer = TagManager.instans.isZombiePlayer;
	}
	void OnTriggerEnter(Collider coll)
	{
		if(coll.CompareTag("EN")||coll.CompareTag("TE")||coll.CompareTag ("MY")|| coll.CompareTag ("ZEN")){
			if(mc.skillTargetObj==null){
				mc.skillTargetObj = coll.gameObject;
			}
		}
	}
	void OnTriggerExit(Collider coll)
	{
		if(mc.skillTargetObj==coll.gameObject){
			mc.skillTargetObj = null;
		}
	}
	void OnTriggerStay(Collider coll)
	{
		if(coll.CompareTag("EN")||coll.CompareTag("TE")||coll.CompareTag ("MY")|| coll.CompareTag ("ZEN")){
			if(mc.skillTargetObj==null){
				mc.skillTargetObj = coll.gameObject;
			}
		}
	}
}
