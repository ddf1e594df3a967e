/*
 * Lobby for two zombie save slots, numbered 6 and 7, whose UI arrays use index 0 for slot 6 and
 * index 1 for slot 7. A slot is occupied when its PlayerLevel key is above zero. SetStat fills the
 * slot labels from that data. Selecting a slot highlights it. OnStart either opens the create
 * panel for an empty slot or saves the slot and its fixed animal code and loads the next scene.
 * Deletion is two steps: OnDelete_0 or OnDelete_1 remembers the slot and shows the confirm panel,
 * and OnDelete wipes it.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ZombieLobbyManager : MonoBehaviour
{

    public static ZombieLobbyManager instance;

    void Awake()
    {
        instance = this;
    }

    public int index;
    public UISprite[] selectBgs;
    public GameObject[] selectIcons;

    public UILabel[] slotLabels_0;
    public UILabel[] slotLabels_1;


    public GameObject[] createObjs;

    /// <summary>
    /// Slot chosen by the last OnDelete_0 or OnDelete_1 call. OnDelete acts on this value.
    /// </summary>
    int deleteSlot;

    void Start()
    {
        int slot = ObscuredPrefs.GetInt("Slot");

        // Saved slots below 6 fall back to 6, while 7 or higher is kept as saved.
        if (slot < 6)
        {
            slot = 6;
        }

        SetSelect(slot);

        SetStat();
    }

    public void OnSelect_0()
    {
        SetSelect(6);
    }
    public void OnSelect_1()
    {
        SetSelect(7);
    }

    public void OnDelete_0()
    {
        // Only occupied slots can be deleted. Otherwise nothing changes and no confirm panel
        // appears.
        if (ObscuredPrefs.GetInt("PlayerLevel" + 6) > 0)
        {
            deleteSlot = 6;
            createObjs[1].SetActive(false);
            createObjs[2].SetActive(true);

        }
    }
    public void OnDelete_1()
    {
        if (ObscuredPrefs.GetInt("PlayerLevel" + 7) > 0)
        {
            deleteSlot = 7;
            createObjs[1].SetActive(false);
            createObjs[2].SetActive(true);
        }

    }


    void SetSelect(int _index)
    {
        index = _index;


        // Loop index i maps to slot i + 6, so only indexes 0 and 1 of the UI arrays are touched.
        for (int i = 0; i < 2; i++)
        {
            if (i + 6 == index)
            {
                selectBgs[i].spriteName = "Zombie_Dog_Slot_1";
                selectIcons[i].SetActive(true);
            }
            else
            {
                selectBgs[i].spriteName = "Zombie_Dog_Slot_0";
                selectIcons[i].SetActive(false);
            }
        }
    }

    public void OnDelete()
    {
        DeletSlot(deleteSlot);
    }

    public void DeletSlot(int slot)
    {
        // PlayerLevel is the key that decides occupancy, so removing it is what makes SetStat and
        // OnStart treat the slot as empty.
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
        ObscuredPrefs.DeleteKey("MapChangeCount" + slot);
        ObscuredPrefs.DeleteKey("PowerAttackCount" + slot);
        ObscuredPrefs.DeleteKey("SummonCount" + slot);
        ObscuredPrefs.DeleteKey("EatCount" + slot);
        ObscuredPrefs.DeleteKey("BabyCount" + slot);
        ObscuredPrefs.DeleteKey("BabyDelete" + slot);
        ObscuredPrefs.DeleteKey("AddFriendCount" + slot);
        ObscuredPrefs.DeleteKey("AltarCount" + slot);
        ObscuredPrefs.DeleteKey("GoodCount" + slot);
        ObscuredPrefs.DeleteKey("BadCount" + slot);
        ObscuredPrefs.DeleteKey("GroupBattleWin" + slot);
        ObscuredPrefs.DeleteKey("ZombieBattleWin" + slot);
        ObscuredPrefs.DeleteKey("ChampionsBattleWin" + slot);
        ObscuredPrefs.DeleteKey("PvPWin" + slot);
        ObscuredPrefs.DeleteKey("EventJoin" + slot);
        ObscuredPrefs.DeleteKey("DragonKill" + slot);
        ObscuredPrefs.DeleteKey("Trophy_B" + slot);
        ObscuredPrefs.DeleteKey("Trophy_S" + slot);
        ObscuredPrefs.DeleteKey("Trophy_G" + slot);
        ObscuredPrefs.DeleteKey("BigMonster" + slot);

        // Indexed keys are shaped like "Master5/6" (index, then slot) and are cleared for indexes
        // 0 through 122.
        for (int i = 0; i < 123; i++)
        {
            ObscuredPrefs.DeleteKey("Master" + i + "/" + slot);
            ObscuredPrefs.DeleteKey("KillCode" + i + "/" + slot);
            ObscuredPrefs.DeleteKey("Trophy" + i + "/" + slot);
        }
        SetStat();
    }


    void SetStat()
    {

        if (ObscuredPrefs.GetInt("PlayerLevel" + 6) > 0)
        {
            slotLabels_0[0].text = "Lv. " + ObscuredPrefs.GetInt("PlayerLevel" + 6).ToString();
            slotLabels_0[1].text = ObscuredPrefs.GetString("PlayerName" + 6);
            slotLabels_0[2].text = "Kill : " + ObscuredPrefs.GetInt("KillCount" + 6).ToString() +
                "  /  Death : " + ObscuredPrefs.GetInt("DieCount" + 6).ToString() +
                "  /  Honor : " + ObscuredPrefs.GetInt("Honor" + 6).ToString();
        }
        else
        {
            // A single space rather than an empty string is written to blank the labels.
            slotLabels_0[0].text = " ";
            slotLabels_0[1].text = " ";
            slotLabels_0[2].text = " ";

        }
        if (ObscuredPrefs.GetInt("PlayerLevel" + 7) > 0)
        {
            slotLabels_1[0].text = "Lv. " + ObscuredPrefs.GetInt("PlayerLevel" + 7).ToString();
            slotLabels_1[1].text = ObscuredPrefs.GetString("PlayerName" + 7);
            slotLabels_1[2].text = "Kill : " + ObscuredPrefs.GetInt("KillCount" + 7).ToString() +
                "  /  Death : " + ObscuredPrefs.GetInt("DieCount" + 7).ToString() +
                "  /  Honor : " + ObscuredPrefs.GetInt("Honor" + 7).ToString();
        }
        else
        {
            slotLabels_1[0].text = " ";
            slotLabels_1[1].text = " ";
            slotLabels_1[2].text = " ";
        }
    }

    public void OnStart()
    {
        // A missing or zero level means the slot is empty, so the create panel is shown instead of
        // starting.
        if (ObscuredPrefs.GetInt("PlayerLevel" + index) == 0)
        {
            createObjs[0].SetActive(true);
            createObjs[1].SetActive(false);
            
        }

        else
        {
            Debug.Log("gogo");
            ObscuredPrefs.SetInt("Slot", index);

            // Slot 6 gets code 99 and slot 7 gets code 100. Both are at least 99, so TagManager's
            // Set and ZombieExc rules treat the two as teammates.
            if(index == 6)
            {
                ObscuredPrefs.SetInt("AnimalCode"+ index, 99);
            }
            else
            {
                ObscuredPrefs.SetInt("AnimalCode" + index, 100);
            }

            Application.LoadLevel("SceneChanger");
        }
    }

    public UILabel nameLabel;
    public void OnSetPlayerName(string text)
    {
        ObscuredPrefs.SetString("PlayerName" + index, text);
        // Level 1 marks the slot as occupied, so the next OnStart on this slot loads the game.
        ObscuredPrefs.SetInt("PlayerLevel" + index, 1);

        if (index == 7)
        {
            // Only slot 7 stores PlayerSex, with the value 1.
            ObscuredPrefs.SetInt("PlayerSex" + index, 1);
        }

        SetStat();
    }

    public void OnFaildName()
    {
        nameLabel.text = "3 to 8 letters";
    }


}
