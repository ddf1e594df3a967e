/*
 * An HP bar for a monster. It reparents itself under HudPanel and picks its colour by game mode.
 * It receives its fill through SetHpFill and its owner through OnSetTarget, and destroys itself
 * once that owner is gone.
 */
using UnityEngine;
using System.Collections;

public class MonsterHpBar : MonoBehaviour {
	public UISprite hpSprite;
	public UISprite hpBackSprite;
	
	public GameObject target;

	// Use this for initialization
	void Start () {
		transform.parent = GameObject.Find ("HudPanel").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		if(TagManager.instans.isZombiePlayer){
			hpSprite.color = new Color(100/255f, 185/255f, 255/255f, 1);
		}
		else{
			hpSprite.color = Color.red;
		}
		StartCoroutine (DelayUpdate ());
	}

	public IEnumerator SetRedSprite()
	{
		yield return new WaitForSeconds(1);
		hpSprite.color = Color.red; 
	}
	
	public void OnSetTarget(GameObject targetObj){
		target = targetObj;
	}
	
	private IEnumerator DelayUpdate()
	{
		
		// After an initial 5 second wait it polls every 3 seconds, so the bar can outlive its
		// target by up to 3 seconds.
		yield return new WaitForSeconds(5);
		while (true) {
			yield return new WaitForSeconds(3);
			if(target==null){
				Destroy(gameObject);
			}
		}
	}
	
	public void SetHpFill(float fill){
		hpSprite.fillAmount = fill;
	}
}
