/*
 * Drives the lobby's character slot carousel: five slots indexed 0 to 4, each saved in
 * ObscuredPrefs under keys ending in the slot number. Next and previous buttons move slotIndex,
 * Update slides the slot view toward it and re-shows the detail panel after a short delay, and
 * SetSelectInfo fills that panel from saved data. Slots 3 and 4 stay locked until bought through
 * LobbyIap, and the play button loads character creation or the game depending on whether the slot
 * has a level.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


public class LobbyManager : MonoBehaviour {

	public GameObject NextBtn;
	public GameObject PrevBtn;

	public GameObject slotViewObj=null;
	private Vector3 slotViewTargetPos=Vector3.zero;
	public GameObject viewObjs = null;
	public GameObject stateObjs = null;
	public int slotIndex=0;
	public float targetPos=0;
	public UISprite rankSprite;
	public UISprite eaterSprite;
	public UILabel levelLabel;
	public UILabel nameLabel;
	public UILabel animalLabel;
	public GameObject newPlayerObj;
	public GameObject PlaySpriteObj;
	public static LobbyManager instance;

	public GameObject lockObj;
	public GameObject slotBuyButton;
	public GameObject playButton;

	/// <summary>
	/// Purchase flags: element 0 unlocks slot 3, element 1 unlocks slot 4.
	/// </summary>
	private ObscuredBool[] isLocks= new ObscuredBool[2];

	public UISprite soundButtonSprite;
	private bool isSoundOn=true;

	void Awake()
	{        instance=this;
		slotIndex=ObscuredPrefs.GetInt("Slot");

		
		isLocks [0] = ObscuredPrefs.GetBool("SlotLock"+0);
		isLocks [1] = ObscuredPrefs.GetBool("SlotLock"+1);


		// A saved slot above 4 is clamped to the last slot.
		if(slotIndex>4)
		{
			slotIndex=4;
		}
	}
	// Use this for initialization
	void Start () {
		
		if(slotIndex<=0)
		{
			PrevBtn.SetActive(false);
		}
		else if(slotIndex>=4)
		{
			NextBtn.SetActive(false);
		}
		
		targetPos=slotIndex*700;
		slotViewTargetPos.x=targetPos;
		SetSelectInfo(slotIndex);
		
	
		LockSetting();

		// The saved flag is inverted here because SoundOnOff flips it back before applying it;
		// e.g. saved true becomes false, then SoundOnOff makes it true, stores it and sets the
		// volume to 1.
		isSoundOn=ObscuredPrefs.GetBool("isSoundOn", isSoundOn);
		isSoundOn=!isSoundOn;
		
		SoundOnOff();
	}
	
	void OnDestroy ()
	{

		instance=null;
	}
	
	// Update is called once per frame
	void Update () {
		// Slots sit 700 units apart, so slot 2 targets x = -1400; the lerp closes a fraction of
		// the gap each frame.
		targetPos=slotIndex*-700;
		slotViewTargetPos.x=targetPos;

		slotViewObj.transform.localPosition=Vector3.Lerp(slotViewObj.transform.localPosition,slotViewTargetPos,Time.deltaTime*10);


		// viewObjs stays hidden for the 0.5 seconds after OnNext or OnPreview resets the timer.
		if(timer<=0)
		{
			viewObjs.SetActive(true);
		}
		else
		{
			timer-=Time.deltaTime;
		}
	}

	/// <summary>
	/// A locked slot shows the lock and buy button in place of the play button.
	/// </summary>
	public void LockSetting()
	{
		if(slotIndex==3 && isLocks[0]==false)
		{
			lockObj.SetActive(true);
			slotBuyButton.SetActive(true);
			playButton.SetActive (false);
		}
		else if(slotIndex==4 && isLocks[1]==false)
		{
			lockObj.SetActive(true);
			slotBuyButton.SetActive(true);
			playButton.SetActive (false);
		}
		else
		{
			lockObj.SetActive(false);
			slotBuyButton.SetActive(false);
			playButton.SetActive(true);
		}
	}
	
	private float timer=0.5f;
	public void OnNext()
	{
		slotIndex++;
		viewObjs.SetActive(false);

		PrevBtn.SetActive(true); 
		
		// Clamps at the last slot and hides the next button there; OnPreview does the same at slot
		// 0.
		if(slotIndex>=4)
		{
			NextBtn.SetActive(false);
			slotIndex=4;
		}
		LockSetting();

		timer=0.5f;
		SetSelectInfo(slotIndex);
	}
	
	public void OnPreview()
	{
		slotIndex--;
		viewObjs.SetActive(false);

		NextBtn.SetActive(true);
		
		if(slotIndex<=0)
		{
			PrevBtn.SetActive(false);
			slotIndex=0;
		}
		LockSetting();

		timer=0.5f;
		SetSelectInfo(slotIndex);
	}
	public void SetSelectInfo(int slot)
	{
		int playerLevel=ObscuredPrefs.GetInt("PlayerLevel"+slot);
		// Level 0, which also covers a slot with no saved level, marks an empty slot: only the
		// new-player prompt shows and Slot is not saved.
		if(playerLevel==0)
		{
			stateObjs.SetActive(false);
			newPlayerObj.SetActive(true);
			PlaySpriteObj.SetActive(false);
			return;
		}
		newPlayerObj.SetActive(false);
		PlaySpriteObj.SetActive(true);
		stateObjs.SetActive(true);

		int animalCode=ObscuredPrefs.GetInt("AnimalCode"+slot);
		nameLabel.text=ObscuredPrefs.GetString("PlayerName"+slot);
		levelLabel.text="Lv. "+playerLevel;
		// The rank sprite changes every ten levels; e.g. level 25 uses class_ui_2.
		rankSprite.spriteName="class_ui_"+(playerLevel/10);
		
		// Animal code ranges pick the badge: up to 9, 10 to 11, 12 to 30, and above 30.
		if(animalCode<=9)
			eaterSprite.spriteName="Eater_1";
		else if(animalCode<=11)
			eaterSprite.spriteName="Eater_2";
		else if(animalCode<=30)
			eaterSprite.spriteName="Eater_0";
		else
			eaterSprite.spriteName="Eater_3";
		
		ObscuredPrefs.SetInt("Slot",slot);
		animalLabel.text=GetComponent<FindAnimalString>().CodeToName(animalCode);

		LockSetting();
	}

	public void OnSlotBuyButton()
	{
		if(slotIndex==3 && isLocks[0]==false)
		{
			LobbyIap.instance.OnSlotBuy(0);
		}
		else if(slotIndex==4 && isLocks[1]==false)
		{
			LobbyIap.instance.OnSlotBuy(1);
		}

	}
	/// <summary>
	/// The parameter is the lock index 0 or 1, not a carousel slot, and it hides the field of the
	/// same name.
	/// </summary>
	public void OnSetSlotBuy(int slotIndex)
	{
		ObscuredPrefs.SetBool("SlotLock"+slotIndex,true);
		isLocks[slotIndex]=true;
		LockSetting();
	}
	public void OnPlayButton()
	{
		int playerLevel=ObscuredPrefs.GetInt("PlayerLevel"+slotIndex);

		ObscuredPrefs.SetInt("Slot", slotIndex);
		// Copies the slot's saved map index into its map selection key before the scene loads.
		ObscuredPrefs.SetInt("MapSelectIndex" + slotIndex, ObscuredPrefs.GetInt("MapIndex"+slotIndex));
		if(playerLevel>0)
		{
			Application.LoadLevel("SceneChanger");
		}
		else
		{
			Application.LoadLevel("PlayerCreateScene");
		}
	}

	public void SoundOnOff()
	{
		// Toggles and saves the sound flag, then mutes or restores the global AudioListener
		// volume.
		isSoundOn=!isSoundOn;
		ObscuredPrefs.SetBool("isSoundOn",isSoundOn);
		if(isSoundOn==true)
		{
			
			AudioListener.volume=1.0f;
			soundButtonSprite.spriteName="Info_Sound_On_0";
		}
		else if(isSoundOn==false)
		{
			
			AudioListener.volume=0.0f;
			soundButtonSprite.spriteName="Info_Sound_Off_0";
		}
	}

	//원버튼 SNS
	public void Button_SNS()
	{
		Application.LoadLevel("PointShop");
	}

	//SNS 처리..
	
	public void OnFacebook()
	{
		Application.OpenURL("https://social.example/studio-page/");
	}
	
	public void OnYoutube()
	{
		Application.OpenURL("https://video.example/user/studio-channel");
	}
	
	public void OnTweeter()
	{
		Application.OpenURL("https://microblog.example/studio");
	}
	
	public void OnMoregame()
	{
		// Android opens a store developer page; other platforms open a different page.
		if(Application.platform==RuntimePlatform.Android)
			Application.OpenURL("https://store.example/apps/developer?id=studio");
		else 
			Application.OpenURL("https://social.example/other-game");
	}
	
	/// <summary>
	/// Removes the per-slot keys for the character, including indexed Trophy keys 0 to 25 and
	/// Master and KillCode keys 0 to 122. It then asks objects tagged ZEN to delete their animal
	/// and refreshes the panel.
	/// </summary>
	public void OnDeleteCharacter()
	{
		int slot=slotIndex;
		
		ObscuredPrefs.DeleteKey("PlayerLevel" + slot);
		
		ObscuredPrefs.DeleteKey("exp" + slot);
		
		ObscuredPrefs.DeleteKey("KillCount" + slot);
		ObscuredPrefs.DeleteKey("DieCount" + slot);
		ObscuredPrefs.DeleteKey("Honor" + slot);
		
		ObscuredPrefs.DeleteKey("Stat_Damege" + slot);
		ObscuredPrefs.DeleteKey("Stat_SkillDamege" + slot);
		ObscuredPrefs.DeleteKey("Stat_Defance" + slot);
		ObscuredPrefs.DeleteKey("Stat_Speed" + slot);
		ObscuredPrefs.DeleteKey("Stat_Hp" + slot);
		
		ObscuredPrefs.DeleteKey("Baby" + slot);
		
		ObscuredPrefs.DeleteKey("Friends_Code" + slot);
		ObscuredPrefs.DeleteKey("Friends_Name" + slot);
		
		ObscuredPrefs.DeleteKey("Point" + slot);
		
		ObscuredPrefs.DeleteKey("wingE" + slot);
		
		//스킬 카운팅 관련
		ObscuredPrefs.DeleteKey("MapChangeCount" + slot);
		ObscuredPrefs.DeleteKey("PowerAttackCount" + slot);
		ObscuredPrefs.DeleteKey("SummonCount" + slot);
		
		//도감 관련 카운팅
		ObscuredPrefs.DeleteKey("EatCount" + slot);
		ObscuredPrefs.DeleteKey("BabyCount" + slot);
		ObscuredPrefs.DeleteKey("BabyDelete" + slot);
		ObscuredPrefs.DeleteKey("AddFriendCount" + slot);
		ObscuredPrefs.DeleteKey("AltarCount" + slot);
		
		//도덕성
		ObscuredPrefs.DeleteKey("GoodCount" + slot);
		ObscuredPrefs.DeleteKey("BadCount" + slot);
		
		//신난다
		ObscuredPrefs.DeleteKey("GroupBattleWin" + slot);
		ObscuredPrefs.DeleteKey("ZombieBattleWin" + slot);
		ObscuredPrefs.DeleteKey("ChampionsBattleWin" + slot);
		ObscuredPrefs.DeleteKey("PvPWin" + slot);
		//협동
		ObscuredPrefs.DeleteKey("EventJoin" + slot);
		//양아치
		ObscuredPrefs.DeleteKey("DragonKill" + slot);
		
		ObscuredPrefs.DeleteKey("Trophy_B" + slot);
		ObscuredPrefs.DeleteKey("Trophy_S" + slot);
		ObscuredPrefs.DeleteKey("Trophy_G" + slot);
		
		ObscuredPrefs.DeleteKey("BigMonster" + slot);
		for(int i=0; i<26; i++)
		{
			ObscuredPrefs.DeleteKey("Trophy"+i+"/"+slot);
		}
		for(int i=0; i<123; i++)
		{
			ObscuredPrefs.DeleteKey("Master"+i+"/"+slot);
			ObscuredPrefs.DeleteKey("KillCode"+i+"/"+slot);
		}

		GameObject[] tempObjs=GameObject.FindGameObjectsWithTag("ZEN");
			for(int i=0; i<tempObjs.Length; i++)
			{
				tempObjs[i].SendMessage( "DeleteAnimal" , SendMessageOptions.DontRequireReceiver );
			
			}
		// With PlayerLevel deleted, GetInt returns 0, so the panel now shows the slot as new.
		SetSelectInfo(slot);
	}
	
	public void OnGameQuit()
	{
		Application.Quit();
	}

}
