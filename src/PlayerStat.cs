/*
 * Holds one player's stats, progress counters and enhancement levels in obscured fields, loads and
 * saves them through ObscuredPrefs under keys ending in the save slot, and derives final damage,
 * defence, speed and max HP from them. Init must run first: it caches the slot, spawns the
 * networked name tag and finds the UI labels that SetExpAndPoint and SetUiInfo write to.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;


public class PlayerStat : MonoBehaviour {
	/// <summary>
	/// 최대 hp
	/// </summary>
	public ObscuredFloat maxHP = 0;
	/// <summary>
	/// 이동속도
	/// </summary>
	public ObscuredFloat speed = 0;
	/// <summary>
	/// 공격력
	/// </summary>
	public ObscuredFloat damage = 0;
	/// <summary>
	/// 방어력
	/// </summary>
	public ObscuredFloat defence = 0;
	/// <summary>
	/// 스킬공격력
	/// </summary>
	public ObscuredFloat skillDam = 0;

	public ObscuredString playerName = "NoName";
	public ObscuredInt sex = 0;
	public GameObject NameUiObj;
	/// <summary>
	/// 레벨
	/// </summary>
	public ObscuredInt level = 0;
	/// <summary>
	/// 경험치
	/// </summary>
	public ObscuredLong exp = 0;
	public ObscuredLong point = 0;

	public ObscuredLong cashPoint = 0;

	/// <summary>
	/// 명예도
	/// </summary>
	public ObscuredInt honor = 0;
	/// <summary>
	/// 킬카운트
	/// </summary>
	public ObscuredInt killCount = 0;
	/// <summary>
	/// 죽은 횟수
	/// </summary>
	public ObscuredInt dieCount = 0;
	/// <summary>
	/// 현재체력
	/// </summary>
	public ObscuredFloat curHP = 0;

	/// <summary>
	/// 데미지 강화 수치
	/// </summary>
	public ObscuredInt Stat_Damege = 0;
	/// <summary>
	/// 스킬데미지 강화수치
	/// </summary>
	public ObscuredInt Stat_SkillDamege = 0;
	/// <summary>
	/// 방어 강화 수치
	/// </summary>
	public ObscuredInt Stat_Defance = 0;
	/// <summary>
	/// 속도 강화 수치
	/// </summary>
	public ObscuredInt Stat_Speed = 0;
	/// <summary>
	/// hp 강화 수치
	/// </summary>
	public ObscuredInt Stat_Hp = 0;

	/// <summary>
	/// Each level adds 10% of base maxHP in GetMaxHp; Init loads it and forces it to 0 when the
	/// babyDie flag is stored.
	/// </summary>
	public ObscuredInt Baby_Level = 0;

	private GameObject levelUpObj;

	/// <summary>
	/// Save slot from GameManager, set in Init; every prefs key ends with it, e.g. slot 2 reads
	/// Point2.
	/// </summary>
	int slot;

	private UILabel levelLabel;
	private UILabel expLabel;
	private UILabel pointLabel;
	private UISprite expSprite;

	void Awake() {
	}

	public void Init()
	{
		slot = GameManager.instans.slot;
		point = ObscuredPrefs.GetLong("Point" + slot);
		cashPoint = ObscuredPrefs.GetLong("CashPoint" + slot); ;




		playerName = ObscuredPrefs.GetString("PlayerName" + slot);
		sex = ObscuredPrefs.GetInt("PlayerSex" + slot);
        level = ObscuredPrefs.GetInt("PlayerLevel" + slot); // 0=>1
		
		exp = ObscuredPrefs.GetLong("exp" + slot);
        killCount = ObscuredPrefs.GetInt("KillCount" + slot);
        dieCount = ObscuredPrefs.GetInt("DieCount" + slot);
        honor = ObscuredPrefs.GetInt("Honor" + slot);


        Stat_Damege = ObscuredPrefs.GetInt("Stat_Damege" + slot);
        Stat_SkillDamege = ObscuredPrefs.GetInt("Stat_SkillDamege" + slot);
        Stat_Defance = ObscuredPrefs.GetInt("Stat_Defance" + slot);
        Stat_Speed = ObscuredPrefs.GetInt("Stat_Speed" + slot);
        Stat_Hp = ObscuredPrefs.GetInt("Stat_Hp" + slot);



		// The RPC sends the name tag level / 10, so a level 37 player sends 3.
		NameUiObj = PhotonNetwork.Instantiate("PlayerNameUi", Vector3.zero, Quaternion.identity, 0);

		NameUiObj.GetPhotonView().RPC("Init",PhotonTargets.All,(string)playerName,(int)sex,level / 10, GetComponent<PhotonView>().viewID);
		GetComponent<UiTargetFollow>().targetUi = NameUiObj.transform;
		// These cached labels are used by SetUiInfo, so they must be found before LevelUpCheck
		// below.
		levelLabel = GameObject.Find("PlayerLevelLabel").GetComponentInChildren<UILabel>();
		expLabel = GameObject.Find("PlayerExpLabel").GetComponentInChildren<UILabel>();
		pointLabel = GameObject.Find("PlayerPointLabel").GetComponentInChildren<UILabel>();
		expSprite = GameObject.Find("PlayerExpSprite").GetComponentInChildren<UISprite>();

		levelUpObj = GameObject.Find("LevelUPObject");

		Baby_Level = ObscuredPrefs.GetInt("BabyRank" + slot);

		if (ObscuredPrefs.GetBool("babyDie" + slot))
		{
			Baby_Level = 0;
		}

		// A stored level of 0 marks an unsaved slot; it becomes 1 and is written back at once.
		if (level == 0) {
			level = 1;
			ObscuredPrefs.SetInt("PlayerLevel" + slot, level);
		}

		// HP is filled after this so GetMaxHp sees the loaded Stat_Hp and Baby_Level.
		LevelUpCheck();
		curHP = GetMaxHp();

        
        
	}

	/// <summary>
	/// Reloads points and enhancement levels only, not exp or level, using the slot cached by Init.
	/// </summary>
	public void ReInitStat()
	{
		point = ObscuredPrefs.GetLong("Point" + slot);
		cashPoint = ObscuredPrefs.GetLong("CashPoint" + slot); ;

		Stat_Damege = ObscuredPrefs.GetInt("Stat_Damege" + slot);
        Stat_SkillDamege = ObscuredPrefs.GetInt("Stat_SkillDamege" + slot);
        Stat_Defance = ObscuredPrefs.GetInt("Stat_Defance" + slot);
        Stat_Speed = ObscuredPrefs.GetInt("Stat_Speed" + slot);
        Stat_Hp = ObscuredPrefs.GetInt("Stat_Hp" + slot);
		SetUiInfo();
	}

    private void SetNoStat()
    {
        Stat_Damege = 0;
        Stat_SkillDamege = 0;
        Stat_Defance = 0;
        Stat_Speed = 0;
        Stat_Hp = 0;
    }
   
	public void KillUp(){
		killCount++;//총 킬수 증강
		ObscuredPrefs.SetInt("KillCount" + slot, killCount);
		// Honor is read back from prefs rather than the field, then incremented and saved.
		honor = ObscuredPrefs.GetInt("Honor" + slot) + 1;//명예도 증강
		ObscuredPrefs.SetInt("Honor" + slot, honor);
	}
	public void Die(){
		dieCount++;

		// Honor drops by one on every fifth death and is floored at 0.
		if (dieCount % 5 == 0) {
			honor = ObscuredPrefs.GetInt("Honor" + slot) - 1;
			if (honor < 0) {
				honor = 0;
			}
			ObscuredPrefs.SetInt("Honor" + slot, honor);
		}

		ObscuredPrefs.SetInt("DieCount" + slot, dieCount);//죽은 수 증강
		
	}

	/// <summary>
	/// Base damage, plus 3% of base per Stat_Damege level, 0.003 per honor capped at 10000 (at most
	/// +30), and 5% of base per masterDam point. Example: damage 100, Stat_Damege 10, honor 500,
	/// masterDam 2 gives 100+30+1.5+10=141.5.
	/// </summary>
	public float GetDam(int masterDam)
	{
		float honorDam = honor;
		if (honorDam > 10000) {
			honorDam = 10000;
		}
		return damage+GetStatDamage()+honorDam*0.003f+damage*masterDam*0.05f;
	}
	float GetStatDamage()
	{
		return damage*(Stat_Damege*0.03f);
	}
	/// <summary>
	/// Same shape as GetDam, but each Stat_SkillDamege level adds only 1% of skillDam.
	/// </summary>
	public float GetSkillDam(int masterDam)
	{
		float honorDam = honor;
		if (honorDam > 10000) {
			honorDam = 10000;
		}

		return skillDam+GetStatSkillDamage()+honorDam*0.003f + skillDam * masterDam * 0.05f;
	}
	float GetStatSkillDamage()
	{
		return skillDam*(Stat_SkillDamege*0.01f);
	}
	/// <summary>
	/// Only the enhancement counts: 10 Stat_Defance levels return 0.3; the defence field is not
	/// read.
	/// </summary>
	public float GetDefence()
	{
		return (Stat_Defance*0.03f);
	}

	/// <summary>
	/// Starts from the saved exp and point, adds expPoint to both, then levels up while exp covers
	/// the threshold, carrying the remainder. Example: level 1, exp 100, gain 600: 700-185 gives
	/// level 2 with 515, minus 500 gives level 3 with 15, short of 1095.
	/// </summary>
	public void SetExpAndPoint(int expPoint)
	{
		//경험치 추가
		exp = ObscuredPrefs.GetLong("exp" + slot);
		point = ObscuredPrefs.GetLong("Point" + slot);

		exp = exp + expPoint;
		point = point + expPoint;//스텟포인트는 상관 없이 항상 증가

		bool levelup = false;
		while (true)
		{
			// At level 99 no threshold is checked and exp keeps accumulating.
			if (level == 99) {
				break;
			}
			long levelUpExp = GetLevelUpExp(level);
			if (exp >= levelUpExp)
			{

				level++;
				exp = exp - levelUpExp;
				levelup = true;
			}
			else
			{
				break;
			}

		}

		ObscuredPrefs.SetLong("exp" + slot, exp);
		ObscuredPrefs.SetLong("Point" + slot, point);
		ObscuredPrefs.SetInt("PlayerLevel" + slot, level);

		// Any exception here is only logged, so the save above and UI refresh below still happen.
		try
		{
            if (levelup)
            {
                levelUpObj.SendMessage("OnLevelUp", (int)level, SendMessageOptions.DontRequireReceiver);
                NameUiObj.GetPhotonView().RPC("Init", PhotonTargets.All, (string)playerName, (int)sex, level / 10, GetComponent<PhotonView>().viewID);
            }
		}
		catch
		{
			Debug.Log("LevelUpError");
		}

		SetUiInfo();

	}
	/// <summary>
	/// Passing 0 applies pending level-ups and redraws without adding exp or points.
	/// </summary>
	public void LevelUpCheck()
	{
		SetExpAndPoint(0);
	}
	//레벨업 필요 경험치
	long GetLevelUpExp(int lv)
	{
		// Reads the level field; the shown callers pass level. Level 1 needs 5*(4+4+23+6)=185,
		// level 2 needs 500.
		return 5 * ((level * level * level) * 4 + (level * level) * 4 + (level) * 23 + 6);
	}

	//경험치 ui set하기
	public void SetUiInfo()
	{
		levelLabel.text = "Lv." + level.ToString();

		long levelUpExp = GetLevelUpExp(level);
		// At 99% or more the label reads 100%, e.g. 990 of 1000.
		expSprite.fillAmount = (float)exp / levelUpExp;
		float exppercent= expSprite.fillAmount * 100;
		if (exppercent >= 99) {
			exppercent = 100;
		}
		expLabel.text = ((int)exppercent) + "%";
		pointLabel.text = point.ToString();
	}

	public int GetDieExpPoint()
	{
		return 10+ level*5;
	}

	//체력 주고 받을때 계산
	public void EatHpHeal()
	{
        Instantiate(Resources.Load("Effect/HealEffect"), transform.position, Quaternion.identity);
		curHP = curHP+GetMaxHp() / 10;
		if(curHP > GetMaxHp())
		{
			curHP = GetMaxHp();
		}
	}
	public void PerfectHpHeal()
	{
        Instantiate(Resources.Load("Effect/HealEffect"), transform.position, Quaternion.identity);
		curHP = GetMaxHp();
	}
	public void UnHeal()
	{
        Instantiate(Resources.Load("Effect/UnHealEffect"), transform.position, Quaternion.identity);
		// Never kills: a result of 0 or below becomes 1.
		curHP  = curHP - (GetMaxHp() / 3);

		if(curHP <= 0)
		{
			curHP = 1;
		}
	}

	public float GetMaxHp()
	{

        // Example: base 100, Stat_Hp 5, Baby_Level 2 gives 100+10+20=130.
        return maxHP + (maxHP * Stat_Hp * 0.02f) + (maxHP * Baby_Level * 0.1f);
	}
	public float GetSpeed()
	{
		// Flat 0.01 per Stat_Speed level, not a share of speed.
		return speed + Stat_Speed * 0.01f;
	}
	public void NameUiEnable(bool isOn)
	{
		NameUiObj.GetPhotonView().RPC("SetImageView", PhotonTargets.All, isOn);
	}
}
