/*
 * Drives one mastery row for the current save slot. It reads the row's rank and progress from
 * encrypted prefs, shows the trophy sprite and progress bar for that rank, and lets the player
 * claim the next rank once progress reaches the threshold. Claiming goes through OnGet, which
 * updates the parent MyMaster totals and plays its effect.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class Master_Item : MonoBehaviour
{
	public int index;
	public string questName_En;
	public string saveName;

	public UILabel questNameLabel;
	public UILabel countLabel;
	public UISprite gaugeSprite;

	public UISprite tropiySprite;

	public GameObject getButton;

	public bool isZombieDisabel;
	public bool isFinalItem;

	/// <summary>
	/// Threshold for the current rank, chosen from maxCount_1 to maxCount_3 in Init and OnGet.
	/// </summary>
	private ObscuredInt maxCount = 0;
	public ObscuredInt maxCount_1 = 0;
	public ObscuredInt maxCount_2 = 0;
	public ObscuredInt maxCount_3 = 0;
	private ObscuredInt currCount = 0;

	private ObscuredInt currRank = 0;

    void Awake()
	{
		// Destroy takes effect at the end of the frame, so the rest of Awake still runs for a row
		// being removed.
		if (isZombieDisabel && TagManager.instans.isZombiePlayer)
		{
			Destroy(gameObject);
		}

		questNameLabel.text = questName_En;
	    
		// The rank key is "Master" + index + "/" + slot, the same key MyMaster.SetTotalTrophy
		// scans.
		currRank = ObscuredPrefs.GetInt("Master" + index + "/" + GameManager.instans.slot);
	    
		if (currRank == 0)
		{
			tropiySprite.spriteName = "Master_Big_B";
		}
		else if (currRank == 1)
		{
			tropiySprite.spriteName = "Master_Big_S";
		}
		else if (currRank >= 2)
		{
			tropiySprite.spriteName = "Master_Big_G";
		}
	    
		Init();
	}

	IEnumerator Start()
	{
		// The short delay lets every row finish Awake before the final row asks the grid to
		// re-sort.
		yield return new WaitForSeconds(0.01f);

		if (isFinalItem)
		{
			MyMaster.instance.SortView();
		}
	}

	public void Init()
	{
		currCount = ObscuredPrefs.GetInt(saveName + GameManager.instans.slot);

		if (currRank == 0)
		{
			maxCount = maxCount_1;
		}
		else if (currRank == 1)
		{
			maxCount = maxCount_2;
		}
		else if (currRank >= 2)
		{
			maxCount = maxCount_3;
		}
	    
		countLabel.text = currCount + " / " + maxCount;
		gaugeSprite.fillAmount = (float)currCount / maxCount;

		// For example, rank 1 with maxCount_2 of 50 and a count of 60 shows "60 / 50" with a fill
		// of 60/50, and the claim button appears. At rank 3 the button stays hidden.
		if (currCount >= maxCount && currRank < 3)
		{
			getButton.SetActive(true);
		}
		else
		{
			getButton.SetActive(false);
		}
	}

	public void OnGet()
	{
		// Progress is not reset, so the next threshold is compared against the same count; ranks 2
		// and above share maxCount_3.
		currRank++;
		ObscuredPrefs.SetInt("Master" + index + "/" + GameManager.instans.slot, currRank);

		if (currRank == 0)
		{
			tropiySprite.spriteName = "Master_Big_B";
			MyMaster.instance.GetItemOnEffect(tropiySprite.spriteName);
		}
		else if (currRank == 1)
		{
			tropiySprite.spriteName = "Master_Big_S";
			MyMaster.instance.GetItemOnEffect(tropiySprite.spriteName);
		}
		else if (currRank >= 2)
		{
			tropiySprite.spriteName = "Master_Big_G";
			MyMaster.instance.GetItemOnEffect(tropiySprite.spriteName);
		}
	    
		if (currRank == 0)
		{
			maxCount = maxCount_1;
		}
		else if (currRank == 1)
		{
			maxCount = maxCount_2;
		}
		else if (currRank >= 2)
		{
			maxCount = maxCount_3;
		}
	    
		countLabel.text = currCount + " / " + maxCount;
		gaugeSprite.fillAmount = (float)currCount / maxCount;

		// Runs after the new rank is saved, because SetTotalTrophy reads ranks from prefs.
		MyMaster.instance.SetTotalTrophy();

		if (currCount >= maxCount && currRank < 3)
		{
			getButton.SetActive(true);
		}
		else
		{
			getButton.SetActive(false);
		}
	}
}
