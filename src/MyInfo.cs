/*
 * Fills the player profile panel for the current save slot and handles stat upgrades and pet
 * deletion. Each time the panel opens, OnEnable reloads level, honor, kills, habitat, stat levels,
 * points and the pet gauge from encrypted prefs. Start sets the name, sex and pet details only
 * once. Stat buttons spend points through UpStat and then save the new level, and OnBabyDelete
 * spends honor to remove the pet.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class MyInfo : MonoBehaviour
{
	public UILabel nameLabel;
	public UISprite sexSprite;
	public UISprite rankSprite;
	public UILabel levelLabel;
	public UILabel honorLabel;
	public UILabel killDeathLabel;
	public UILabel habitatLabel;

	public UILabel[] statLevelLabels;
	public UILabel[] statPointLabels;
	/// <summary>
	/// Cached stat levels in the order of the prefs keys read in OnEnable; the array index is also
	/// the stat id passed to StatFormula and StatLevelUp.
	/// </summary>
	public ObscuredInt[] statLvs = new ObscuredInt[5];

	public UILabel pointLabel;

	public GameObject babyObj;
	public UISprite babyRank;
	public UILabel babyName;
	public UISprite babyGauge;
	public GameObject babyDelBtnObj;
	public UILabel babyDeleteLabel;

	private int slot;

	private StatFormula sf;
	private StatLevelUp slu;

	private string babyDelStr = "펫 삭제시 명예가 차감됩니다. (Honor -50)";
	private string babyDelErrStr = "Error : Honor";

	private ObscuredInt honor = 0;
	/// <summary>
	/// Honor cost of deleting the pet.
	/// </summary>
	private ObscuredInt delHonor = 50;

    private long point;

	private string lastTime;
	private DateTime lastDateTime;

	void Awake()
	{
		sf = GetComponent<StatFormula>();
		slu = GetComponentInChildren<StatLevelUp>();
	}

	void OnEnable()
	{
		slot = GameManager.instans.slot;

		int playerLevel = ObscuredPrefs.GetInt("PlayerLevel" + slot);

		// The rank icon steps every 10 levels: level 37 gives class_ui_3.
		rankSprite.spriteName = "class_ui_" + (playerLevel / 10).ToString();
		levelLabel.text = playerLevel.ToString();

		honor = ObscuredPrefs.GetInt("Honor" + slot);
		honorLabel.text = honor.ToString();

		killDeathLabel.text = ObscuredPrefs.GetInt("KillCount" + slot) + " / " + ObscuredPrefs.GetInt("DieCount" + slot); 

		int mapIndex = ObscuredPrefs.GetInt("MapIndex" + GameManager.instans.slot);
		string mapLabelStr = string.Empty;
		
		// A map index outside 0–6 leaves the habitat label empty.
		if (mapIndex == 0)
		{
			mapLabelStr = "Siberia";
		}
		else if (mapIndex == 1)
		{
			mapLabelStr = "Pantanal";
		}
		else if (mapIndex == 2)
		{
			mapLabelStr = "Amazon";
		}
		else if (mapIndex == 3)
		{
			mapLabelStr = "Sahara";
		}
		else if (mapIndex == 4)
		{
			mapLabelStr = "Savanna";
		}
		else if (mapIndex == 5)
		{
			mapLabelStr = "Venice";
		}
		else if (mapIndex == 6)
		{
			mapLabelStr = "Wild Land";
		}
		
		habitatLabel.text = mapLabelStr;

		statLvs[0] = ObscuredPrefs.GetInt("Stat_Damege" + slot);
		statLvs[1] = ObscuredPrefs.GetInt("Stat_Defance" + slot);
		statLvs[2] = ObscuredPrefs.GetInt("Stat_Speed" + slot);
		statLvs[3] = ObscuredPrefs.GetInt("Stat_Hp" + slot);
		statLvs[4] = ObscuredPrefs.GetInt("Stat_SkillDamege" + slot);

		point = ObscuredPrefs.GetLong("Point" + slot);
		pointLabel.text = point.ToString();

		for(int i = 0; i < 5; i++)
		{
			statLevelLabels[i].text = "Lv. " + statLvs[i];
			// Shows the cost of the next level for each stat, the same figure UpStat charges.
			statPointLabels[i].text = sf.GetStatPoint(statLvs[i], i).ToString();
		}

		// A Baby value below 100 hides the whole pet section.
		if (ObscuredPrefs.GetInt("Baby" + slot) < 100)
		{
			babyObj.SetActive(false);
		}
		else
		{
			babyObj.SetActive(true);

			string eatTime = ObscuredPrefs.GetString("babyEatTime" + slot);
			
			// With no stored eat time, the gauge keeps whatever fill it already had.
			if (eatTime != string.Empty)
			{
				lastTime = eatTime;
				lastDateTime = DateTime.Parse(lastTime);

				// DateTime ticks are 100-nanosecond units, so dividing by 10,000,000 gives
				// seconds.
				double elapsedSeconds = (DateTime.Now.Ticks - lastDateTime.Ticks) / 10000000.0f;
				float maxtime = 86400.0f;
				// The elapsed time is clamped at one day, so the gauge empties over 24 hours: 6
				// hours gives 1 − 21600/86400 = 0.75.
				if (elapsedSeconds >= maxtime)
				{
					elapsedSeconds = maxtime;
				}
				
				babyGauge.fillAmount = (float)(1.0 - (elapsedSeconds / maxtime));
			}
		}
	}

	void Start()
	{
		slot = GameManager.instans.slot;

		// Runs once, so the name, sex and pet details are not refreshed when the panel is
		// re-enabled.
		nameLabel.text = ObscuredPrefs.GetString("PlayerName" + slot);
		sexSprite.spriteName = "Sex_" + ObscuredPrefs.GetInt("PlayerSex" + slot);

		babyName.text = string.Empty + ObscuredPrefs.GetString("BabyName" + slot);
		babyRank.spriteName = "Baby_Buff_" + ObscuredPrefs.GetInt("BabyRank" + slot);
	}

	// true == complete
	bool UpStat(int statIndex)
	{
		// The check uses the point value cached by OnEnable or the last upgrade, then the stored
		// value is re-read before subtracting. For example, a cost of 300 against 1000 points
		// saves 700.
		long need = sf.GetStatPoint(statLvs[statIndex], statIndex);

		if (point >= need)
		{
			point = ObscuredPrefs.GetLong("Point" + slot);
			point -= need;
			ObscuredPrefs.SetLong("Point" + slot, point);
		    
			pointLabel.text = point.ToString();
		    
			// The new level is persisted by the calling OnStatUp method, not here.
			statLvs[statIndex]++;
			statLevelLabels[statIndex].text = "Lv. " + statLvs[statIndex];
			statPointLabels[statIndex].text = sf.GetStatPoint(statLvs[statIndex], statIndex).ToString();

			return true;
		}

		return false;
	}

	public void OnStatUp_Attack()
	{
		// Each OnStatUp method follows this pattern for its own index: save the level under its
		// prefs key only on success, then play the level-up effect.
		if (UpStat(0))
		{
			ObscuredPrefs.SetInt("Stat_Damege" + slot, statLvs[0]);
			slu.OnLevelUp(0);
		}
	}

	public void OnStatUp_Deffence()
	{
		if (UpStat(1))
		{
			ObscuredPrefs.SetInt("Stat_Defance" + slot, statLvs[1]);
			slu.OnLevelUp(1);
		}
	}

	public void OnStatUp_Speed()
	{
		if (UpStat(2))
		{
			ObscuredPrefs.SetInt("Stat_Speed" + slot, statLvs[2]);
			slu.OnLevelUp(2);
		}
	}

	public void OnStatUp_Health()
	{
		if (UpStat(3))
		{
			ObscuredPrefs.SetInt("Stat_Hp" + slot, statLvs[3]);
			slu.OnLevelUp(3);
		}
	}

	public void OnStatUp_Skill()
	{
		if (UpStat(4))
		{
			ObscuredPrefs.SetInt("Stat_SkillDamege" + slot, statLvs[4]);
			slu.OnLevelUp(4);
		}
	}

	public void OnBabyDelete()
	{
		// Honor is re-read from prefs, so the check uses the saved value rather than the displayed
		// one.
		honor = ObscuredPrefs.GetInt("Honor" + slot);

		if (honor >= delHonor)
		{
			honor -= delHonor;

			ObscuredPrefs.SetInt("Honor" + slot, honor);
			ObscuredPrefs.SetInt("Baby" + slot, 0);
			honorLabel.text = honor.ToString();

		    DemoRPGMovement.instance.petObj.SendMessage("OnDie", SendMessageOptions.DontRequireReceiver);

			// The deletion counter stops growing once it reaches 100.
			int babyDeleteCount= ObscuredPrefs.GetInt("BabyDelete" + GameManager.instans.slot) + 1;
			if (babyDeleteCount < 101)
			{
				ObscuredPrefs.SetInt("BabyDelete" + GameManager.instans.slot, babyDeleteCount);
			}

		    babyObj.SetActive(false);
		    babyDelBtnObj.SetActive(false);
		}
		else
		{
			// With too little honor, only the message changes and nothing is saved.
			babyDeleteLabel.text = babyDelStr + "\n" + babyDelErrStr;
		}
	}
}
