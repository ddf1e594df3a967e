/*
 * Hosts the mastery list for the current save slot. It shows cumulative trophy totals, and when
 * the panel opens it refreshes every Master_Item row, the grid layout and the scroll position.
 * Rows call back through the static instance to re-sort the grid, recount after a claim and play
 * the claim effect.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MyMaster : MonoBehaviour
{
	public static MyMaster instance;

	public UILabel[] trophyLabels;

	public UIPlaySound ups;

	public UISprite getEffectSprite;

	void Awake()
	{
		instance = this;
		
		// Totals come from prefs, so they are correct before any row has initialized.
		SetTotalTrophy();
	    
		ups = GetComponent<UIPlaySound>();
	    
		GetComponentInChildren<UIScrollView>().ResetPosition();
	}
	
	void OnDestroy()
	{
		instance = null;
	}

	void OnEnable()
	{
		// Rows re-read their saved progress every time the panel is shown.
		var items = GetComponentsInChildren<Master_Item>();

		foreach(var item in items)
		{
			item.Init();
		}
	    
	    SetTotalTrophy();

	    GetComponentInChildren<UIGrid>().Reposition();
	    GetComponentInChildren<UIScrollView>().ResetPosition();
	}

	public void SortView()
	{
		GetComponentInChildren<UIGrid>().Reposition();
		GetComponentInChildren<UIScrollView>().ResetPosition();
	}

	public void SetTotalTrophy()
	{
		int rank1Count = 0;
		int rank2Count = 0;
		int rank3Count = 0;
	    
		// Counts rows 0–27 plus the extra keys 110, 111 and 120. The counts are cumulative: an
		// entry at rank 3 adds to all three labels, while one at rank 1 adds only to the first.
		for (int i = 0; i <= 27; i++)
		{
			if (ObscuredPrefs.GetInt("Master" + i + "/" + GameManager.instans.slot) >= 1)
			{
				rank1Count++;

				if (ObscuredPrefs.GetInt("Master" + i + "/" + GameManager.instans.slot) >= 2)
				{
					rank2Count++;
				}

				if (ObscuredPrefs.GetInt("Master" + i + "/" + GameManager.instans.slot) >= 3)
				{
					rank3Count++;
				}
			}
		}
	    
		if (ObscuredPrefs.GetInt("Master" + 110 + "/" + GameManager.instans.slot) >= 1)
		{
			rank1Count++;
		}

		if (ObscuredPrefs.GetInt("Master" + 110 + "/" + GameManager.instans.slot) >= 2)
		{
			rank2Count++;
		}

		if (ObscuredPrefs.GetInt("Master" + 110 + "/" + GameManager.instans.slot) >= 3)
		{
			rank3Count++;
		}

		if (ObscuredPrefs.GetInt("Master" + 111 + "/" + GameManager.instans.slot) >= 1)
		{
			rank1Count++;
		}

		if (ObscuredPrefs.GetInt("Master" + 111 + "/" + GameManager.instans.slot) >= 2)
		{
			rank2Count++;
		}

		if (ObscuredPrefs.GetInt("Master" + 111 + "/" + GameManager.instans.slot) >= 3)
		{
			rank3Count++;
		}

		if (ObscuredPrefs.GetInt("Master" + 120 + "/" + GameManager.instans.slot) >= 1)
		{
			rank1Count++;
		}

		if (ObscuredPrefs.GetInt("Master" + 120 + "/" + GameManager.instans.slot) >= 2)
		{
			rank2Count++;
		}

		if (ObscuredPrefs.GetInt("Master" + 120 + "/" + GameManager.instans.slot)	>= 3)
		{
			rank3Count++;
		}
	    
		trophyLabels[0].text = string.Empty + rank1Count.ToString();
		trophyLabels[1].text = string.Empty + rank2Count.ToString();
		trophyLabels[2].text = string.Empty + rank3Count.ToString();
	}

	public void GetItemOnEffect(string spriteName)
	{
		getEffectSprite.gameObject.SetActive(true);
		getEffectSprite.spriteName = spriteName;
	    
		// Sent by name so that any component on the sprite with these methods restarts; when none
		// is attached, DontRequireReceiver suppresses the error.
		getEffectSprite.SendMessage("ResetToBeginning", SendMessageOptions.DontRequireReceiver);
		getEffectSprite.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
	    
		ups.Play();
	}
}
