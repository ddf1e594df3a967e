/*
 * A trigger volume that damages colliders tagged MY by sending a damage RPC to the PhotonView on
 * their parent object. Unless isDontEnabel is set, it switches its collider and itself off after
 * enabelTime seconds.
 */
using UnityEngine;
using System.Collections;

public class FishmanStompEffect : MonoBehaviour {
	public bool isDontEnabel;
	public bool isNomalDam;
	public float damage = 40;
	public float enabelTime = 1;
	public bool isSphere = true;
	// Use this for initialization
	void Start () {
		if (!this.isDontEnabel)
		{
			StartCoroutine(this.DelayEnable());
		}
	}
	
	private IEnumerator DelayEnable()
	{
		yield return new WaitForSeconds(this.enabelTime);
		// isSphere picks which collider type gets switched off, so the object must carry a
		// collider of that type.
		if(this.isSphere){
			this.GetComponent<SphereCollider>().enabled = false;
		}
		else{
			this.GetComponent<CapsuleCollider>().enabled = false;
		}
		this.enabled = false;
	}

	void OnTriggerEnter(Collider coll){	
		if (coll.CompareTag ("MY")) {
			PhotonView pv = coll.transform.parent.GetComponent<PhotonView> ();
			if(this.isNomalDam){
				pv.RPC ("OnAttackDam", PhotonTargets.All, this.damage ,-100);
			}
			else{
				pv.RPC ("OnSkillDam", PhotonTargets.All, this.damage ,-100);
			}
		}
	}
}
