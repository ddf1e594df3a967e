/*
 * Trophy panel controller that exposes itself through a static instance. For trophies 0 to 25 of
 * the current slot it counts how many reached each rank, and it refreshes its child Trophy_Item
 * rows and grid whenever enabled. It also plays a sprite effect with sound when a trophy is
 * claimed.
 */
using UnityEngine;

public class MyTrophy : MonoBehaviour {
	public UILabel[] trophyLabels;
	public static MyTrophy instance;
	public UIPlaySound ups;
	public UISprite getEffectSprite;
	
	// Use this for initialization
	void Awake () {
		instance = this;
		SetTotalTrophy();
		ups = GetComponent<UIPlaySound>();
	}
	
	void OnDestroy() {
		instance = null;
	}
	
	void OnEnable () {
		foreach (Trophy_Item oneItem in GetComponentsInChildren<Trophy_Item>())
		{
			oneItem.Init();
		}
		SetTotalTrophy();
		GetComponentInChildren<UIGrid>().Reposition();
		GetComponentInChildren<UIScrollView>().ResetPosition();
	}
	public void SortView(){
		GetComponentInChildren<UIGrid>().Reposition();
		GetComponentInChildren<UIScrollView>().ResetPosition();
	}
	
	public void SetTotalTrophy(){
		int count = 0;
		// Three passes count ranks of at least 1, 2 and 3; ranks 1, 3 and 0 on three trophies give
		// labels 2, 1 and 1.
		for(int i=0;i<=25;i++){
			if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Trophy"+i+"/"+GameManager.instans.slot) >= 1){
				count ++;
			}
		}
		trophyLabels[0].text = "" + count.ToString();
		
		count = 0;
		for(int i=0;i<=25;i++){
			if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Trophy"+i+"/"+GameManager.instans.slot) >= 2){
				count ++;
			}
		}
		trophyLabels[1].text = "" + count.ToString();
		
		count = 0;
		for(int i=0;i<=25;i++){
			if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Trophy"+i+"/"+GameManager.instans.slot) >= 3){
				count ++;
			}
		}
		trophyLabels[2].text = "" + count.ToString();
	}
	
	//sprite, anim
	public void GetItemOnEffect(string spriteName){
		getEffectSprite.gameObject.SetActive(true);
		getEffectSprite.spriteName = spriteName;
		// Sent as messages so any tween on the sprite restarts from its beginning; without a
		// receiver nothing fails.
		getEffectSprite.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
		getEffectSprite.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
		ups.Play();
	}
}
