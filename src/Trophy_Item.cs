/*
 * One trophy row reads its rank from "Trophy"+index+"/"+slot and its progress from saveName plus
 * slot. It shows the count against the target for that rank and enables getButton once the target
 * is met. OnGet raises and saves the rank, pays Honor, bumps a per-rank tally, plays MyTrophy's
 * effect and refreshes totals, so MyTrophy.instance must exist when it runs.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class Trophy_Item : MonoBehaviour {
	public int index;
	
	public string questName_En;
	public string questName_Kr;
	
	public string saveName;
	
	public UILabel questNameLabel;
	public UILabel countLabel;
	
	public UISprite gaugeSprite;
	public UISprite tropiySprite;
	
	public GameObject getButton;
	
	ObscuredInt	maxCount = 0;
	public ObscuredInt maxCount_1 = 0;
	public ObscuredInt maxCount_2 = 0;
	public ObscuredInt maxCount_3 = 0;
	
	ObscuredInt	currCount = 0;
	
	ObscuredInt	currRank = 0;
	
	public bool isMinusOne = false;
	
	public bool isZombieDisabel;
	
	public bool isFinalItem;
	
	// Use this for initialization
	void Awake () {
		// Destroy is deferred to the end of the frame, so the rest of Awake still runs on a row
		// being removed.
		if(isZombieDisabel && TagManager.instans.isZombiePlayer)
			Destroy(gameObject);
		
		if(Application.systemLanguage == SystemLanguage.Korean)
		{
			questNameLabel.text = questName_Kr;
		}
		else
		{
			questNameLabel.text = questName_En;
		}
		
		currRank = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Trophy"+index+"/"+GameManager.instans.slot);
		if(currRank == 0)
		{
			tropiySprite.spriteName = "Trophy_Big2_B";
		}
		else if(currRank == 1)
		{
			tropiySprite.spriteName = "Trophy_Big2_S";
		}
		else if(currRank >= 2)
		{
			tropiySprite.spriteName = "Trophy_Big2_G";
		}
		
		Init();
	}
	
	IEnumerator Start(){
		// After a short wait, the row flagged isFinalItem asks MyTrophy to lay out the grid again
		// once the rows are set up.
		yield return new WaitForSeconds(0.01f);
		if(isFinalItem)
		{
			MyTrophy.instance.SortView();
		}
	}
	
	public void Init(){
		if(isMinusOne)
		{
			// isMinusOne shows one less than the stored counter, so a stored 5 shows as 4.
			currCount =  CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(saveName+GameManager.instans.slot) -1;
		}
		else
		{
			currCount =  CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(saveName+GameManager.instans.slot);
		}
		
		// The target climbs with rank: rank 0 uses maxCount_1, rank 1 uses maxCount_2, and rank 2
		// or more uses maxCount_3.
		if(currRank == 0)
		{
			maxCount = maxCount_1;
		}
		else if(currRank == 1)
		{
			maxCount = maxCount_2;
		}
		else if(currRank >= 2)
		{
			maxCount = maxCount_3;
		}
		
		countLabel.text = currCount+" / "+maxCount.ToString();
		// With 7 of 10 the gauge fills to 0.7; the cast makes this float division rather than
		// integer division.
		gaugeSprite.fillAmount = (float)currCount/maxCount;
		// Rank 3 is the last claimable step, so from there the button stays hidden whatever the
		// count.
		if(currCount >= maxCount && currRank < 3)
		{
			getButton.SetActive(true);
		}
		else
		{
			getButton.SetActive(false);
		}
	}
	
	public void OnGet(){
		// Each call raises the rank one step, and the new rank is saved before rewards: 10, 50 and
		// 100 Honor for reaching ranks 1, 2 and 3.
		currRank++;
		
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Trophy"+index+"/"+GameManager.instans.slot, currRank);
		if(currRank == 0)
		{
			tropiySprite.spriteName = "Trophy_Big2_B";
		}
		else if(currRank == 1)
		{
			HonorUp(10);
			tropiySprite.spriteName = "Trophy_Big2_S";
			MyTrophy.instance.GetItemOnEffect(tropiySprite.spriteName);
			
			int bronzeCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Trophy_B"+GameManager.instans.slot);
			bronzeCount += 1;
			// Each tally is written only while the incremented value is under 50, so it stops at
			// 49.
			if(bronzeCount < 50)
			{
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Trophy_B"+GameManager.instans.slot, bronzeCount);
			}
		}
		else if(currRank == 2)
		{
			HonorUp(50);
			tropiySprite.spriteName = "Trophy_Big2_G";
			MyTrophy.instance.GetItemOnEffect(tropiySprite.spriteName);
			
			int silverCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Trophy_S"+GameManager.instans.slot);
			silverCount += 1;
			if(silverCount < 50)
			{
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Trophy_S"+GameManager.instans.slot, silverCount);
			}
		}
		else if(currRank == 3)
		{
			HonorUp(100);
			tropiySprite.spriteName = "Trophy_Big2_G";
			MyTrophy.instance.GetItemOnEffect(tropiySprite.spriteName);
			
			int goldCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Trophy_G"+GameManager.instans.slot);
			goldCount += 1;
			if(goldCount < 50)
			{
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Trophy_G"+GameManager.instans.slot, goldCount);
			}
		}
		
		if(currRank == 0)
		{
			maxCount = maxCount_1;
		}
		else if(currRank == 1)
		{
			maxCount = maxCount_2;
		}
		else if(currRank >= 2)
		{
			maxCount = maxCount_3;
		}
		
		// currCount is not read again here, so the label and gauge compare the existing count with
		// the new rank's target.
		countLabel.text = currCount+" / "+maxCount.ToString();
		gaugeSprite.fillAmount = (float)currCount/maxCount;
		
		MyTrophy.instance.SetTotalTrophy();
		
		if(currCount >= maxCount && currRank < 3)
		{
			getButton.SetActive(true);
		}
		else
		{
			getButton.SetActive(false);
		}
	}
	
	private void HonorUp(int amount){
		int honor = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Honor"+GameManager.instans.slot);
		honor += amount;
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Honor"+GameManager.instans.slot, honor);
	}
}
