/*
 * Zombie-only upgrade button: OnZombieUp opens a confirm popup, and OnOk spends 20 Honor from the
 * current slot to call DemoRPGMovement's upgrade and close the popup; with less Honor nothing
 * changes.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class ZombieUpgrade : MonoBehaviour {
	public GameObject popupObj;
	
	void Start() {
		if(!TagManager.instans.isZombiePlayer)
			gameObject.SetActive(false);
	}
	
	public void OnZombieUp(){
		if(!DemoRPGMovement.instance.isUpZombie)
		{
			popupObj.SetActive(true);
		}
	}
	
	public void OnOk(){
		if(!DemoRPGMovement.instance.isUpZombie)
		{
			int honor = ObscuredPrefs.GetInt("Honor"+GameManager.instans.slot);
			if(honor >= 20){
				DemoRPGMovement.instance.OnZombieUp();
				popupObj.SetActive(false);
				honor -= 20;
				ObscuredPrefs.SetInt("Honor"+GameManager.instans.slot, honor);
			}
		}
	}
}
