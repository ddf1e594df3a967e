/*
 * Runs the character-creation screen: choosing an unlocked animal and its sex, entering a name,
 * spending points on five stats, picking a home map, and saving the result to the current slot.
 * Awake registers the singleton, reads the slot and rebuilds the unlock table, and Start loads
 * AnimalInfos before it allows any selection. SetInfo sets the point budget, the group blinds and
 * the lobby model for a chosen animal, and OnSelectAnimal resets the stat levels. The stat buttons
 * move points between point and statLevels at StatFormula prices. OnHomeSelect checks the name and
 * opens the map panel, OnSelectMap fills the confirmation popup, and OnStartGame writes everything
 * under slot-suffixed keys and loads MovieScene.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class CreateManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no creation screen is alive.
    /// </summary>
    public static CreateManager instance;

    //UI
    public GameObject choicePanel;
    public GameObject CreatePanel;
    public GameObject MapSelectPanel;

    public GameObject popupPanl;

    //Que
    public int testN;

    //Camera
    public GameObject camQuad;
    public GameObject uiCam;

    //LobbyAnimal
    public GameObject[] foodGroupBlinds;
    public GameObject[] lifeGroupBlinds;
    private AnimalInfos animalInfos;

    private StatFormula sf;

    //MyAnimal
    public ObscuredInt point = 3000;
    /// <summary>
    /// Read from "Slot" in Awake; every key written by OnStartGame ends with this number.
    /// </summary>
    private ObscuredInt slot = 0;
    public ObscuredString playerName;
    private bool isStart = false;
    public UILabel textLabel;

    public Camera animalViewCam;
    public UILabel animalNameLabel;

    private GameObject animalModelObj;
    private GameObject femaleModelObj;

    public Transform spawnPos;
    public GameObject[] SexCoverSpriteObjs;
    /// <summary>
    /// Stays -1 until SetInfo stores the chosen animal's code.
    /// </summary>
    private int selectedAnimalCode = -1;

    private int selectSex;
    private GameObject mapSelectPanelObj;

    //public 선정
    public UILabel myPointLabel;
    public UILabel[] needLabels;
    public UILabel[] statLevelLabels;

    public UILabel[] statLevel_PopupLabels;

    //public object 정보
    public bool[] unRockAnimal = new bool[20];


    //Default 
    private ObscuredInt s_A = 0;
    private ObscuredInt s_D = 0;
    private ObscuredInt s_M = 0;
    private ObscuredInt s_H = 0;
    private ObscuredInt s_P = 0;
    /// <summary>
    /// Indexes 0 to 4 are saved as Stat_Damege, Stat_Defance, Stat_Speed, Stat_Hp and
    /// Stat_SkillDamege in that order.
    /// </summary>
    private ObscuredInt[] statLevels = new ObscuredInt[5];
    private ObscuredInt mapIndex = 0;

    //popup
    public UILabel popupNameLabel;
    public UISprite popupSexSprite;
    public UILabel popupAnimalLabel;
    public UILabel popupHomeLabel;
    public UILabel popupPointLabel;


    void Awake()
    {
        instance = this;
        sf = GetComponent<StatFormula>();
        slot = ObscuredPrefs.GetInt("Slot");

        BuyChecker();
    }

    public void BuyChecker()
    {
        // Reads the purchase flags AnimalBuy0 to AnimalBuy19, then forces seven indexes to
        // unlocked whatever was stored.
        for (int i = 0; i < 20; i++)
        {
            unRockAnimal[i] = ObscuredPrefs.GetBool("AnimalBuy" + i); //구매한것 검증
        }

        unRockAnimal[0] = true;
        unRockAnimal[1] = true;
        unRockAnimal[2] = true;
        unRockAnimal[3] = true;
        unRockAnimal[10] = true;
        unRockAnimal[11] = true;
        unRockAnimal[12] = true;
    }


    IEnumerator Start()
    {
        // isStart stays false until AnimalInfos is loaded, and OnSelectAnimal returns early before
        // then, because SetOnAnimal would have no animalInfos to call.
        yield return new WaitForSeconds(1f);

        GameObject animalInfosObj = (GameObject)Instantiate(Resources.Load("AnimalInfos"));
        animalInfos = animalInfosObj.GetComponent<AnimalInfos>();

        isStart = true;
    }


    void OnDestroy()
    {
        instance = null;
    }

    public void OnSetPlayerName(string text)
    {
        textLabel.text = text;
        playerName = text;
    }

    public void OnFaildName()
    {
        // The placeholder text also acts as a marker that OnHomeSelect checks, so a name equal to
        // it can never be accepted.
        textLabel.text = "3 to 8 letters";
        playerName = string.Empty;
    }

    private void SetOnAnimal(int animalIndex)
    {
        animalInfos.SetInfo(animalIndex);
    }

    /// <summary>
    /// Grades 0 to 3 give 20000, 30000, 40000 and 50000 points; any other grade leaves point as it
    /// was. foodGroup must be 0 to 2 and lifeGroup 0 or 1, because they index the blind arrays.
    /// </summary>
    public void SetInfo(string name, int foodGroup, int lifeGroup, int animalCode, string instantiateName, bool isWomanAnimal, int animalGrade)
    {
        //포인트 세팅
        if (animalGrade == 0)
        {
            point = 20000;
        }
        else if (animalGrade == 1)
        {
            point = 30000;
        }
        else if (animalGrade == 2)
        {
            point = 40000;
        }
        else if (animalGrade == 3)
        {
            point = 50000;
        }

        //정보 세팅
        for (int i = 0; i < 3; i++)
        {
            // All blinds are switched on first, and then the one matching this animal's group is
            // switched off.
            foodGroupBlinds[i].SetActive(true);
        }

        for (int i = 0; i < 2; i++)
        {
            lifeGroupBlinds[i].SetActive(true);
        }

        //보여줄 정보
        foodGroupBlinds[foodGroup].SetActive(false);
        lifeGroupBlinds[lifeGroup].SetActive(false);

        //로비 동물 셋팅
        spawnPos.rotation = Quaternion.Euler(0, -130, 0);


        // Earlier models are destroyed so that only the current animal's models exist under
        // spawnPos.
        if (animalModelObj)
        {
            Destroy(animalModelObj);
        }

        if (femaleModelObj)
        {
            Destroy(femaleModelObj);
        }

        if (isWomanAnimal)
        {
            // Animals with separate sexes load both the _M and the _W prefab; the female stays
            // hidden until OnTransgenderButton_W shows it.
            animalModelObj = (GameObject)Instantiate(Resources.Load("LobbyAnimal/" + instantiateName + "_M"), spawnPos.position, Quaternion.identity);

            animalModelObj.transform.parent = spawnPos;
            animalModelObj.transform.localRotation = Quaternion.identity;


            femaleModelObj = (GameObject)Instantiate(Resources.Load("LobbyAnimal/" + instantiateName + "_W"), spawnPos.position, Quaternion.identity);

            femaleModelObj.transform.parent = spawnPos;
            femaleModelObj.transform.localRotation = Quaternion.identity;

            femaleModelObj.SetActive(false);
        }
        else
        {
            animalModelObj = (GameObject)Instantiate(Resources.Load("LobbyAnimal/" + instantiateName), spawnPos.position, Quaternion.identity);

            animalModelObj.transform.parent = spawnPos;
            animalModelObj.transform.localRotation = Quaternion.identity;
        }

        animalNameLabel.text = name;
        popupAnimalLabel.text = name;

        selectedAnimalCode = animalCode;

        SexCoverSpriteObjs[0].SetActive(true);
        SexCoverSpriteObjs[1].SetActive(false);

        // Each new animal starts as male with the name reset to the placeholder.
        selectSex = 0;

        OnFaildName();
    }


    public void OnPrevAnimal()
    {
        // Steps backwards and wraps from 0 to 19, selecting the first unlocked index; from 10 with
        // only 3 unlocked below it, 9 to 4 are skipped and 3 is selected. If the current animal is
        // the only unlocked one, it is selected again.
        int startIndex = testN;
        while (true)
        {
            //break조건
            testN--;

            if (testN < 0)
            {
                testN = 19;
            }

            if (unRockAnimal[testN])
            {
                OnSelectAnimal(testN);
                break;
            }

            if (startIndex == testN)
                break;

        }
    }
    public void OnNextAnimal()
    {
        // Mirror of OnPrevAnimal, stepping forwards and wrapping from 19 to 0.
        int startIndex = testN;

        while (true)
        {
            testN++;

            if (testN > 19)
            {
                testN = 0;
            }

            if (unRockAnimal[testN])
            {
                OnSelectAnimal(testN);
                break;
            }

            if (startIndex == testN)
            {
                break;
            }
        }
    }

    public void OnBackToLobby()
    {
        Application.LoadLevel("LobbyScene");
    }

    public void OnBackToChoice()
    {
        choicePanel.SetActive(true);
        CreatePanel.SetActive(false);
    }

    public void OnSelectAnimal(int index)
    {
        if (!isStart)
        {
            return;
        }

        testN = index;

        choicePanel.SetActive(false);
        CreatePanel.SetActive(true);

        SetOnAnimal(index);

        myPointLabel.text = point.ToString();
        popupPointLabel.text = myPointLabel.text;


        // All five stats go back to level 0, and each cost label shows the level-0 price from
        // StatFormula.
        for (int i = 0; i < 5; ++i)
        {
            statLevels[i] = 0;
            statLevelLabels[i].text = "Lv. 0";
            statLevel_PopupLabels[i].text = "Lv. 0";
            needLabels[i].text = sf.GetStatPoint(0, i).ToString();
        }
    }

    public void OnTransgenderButton_M()
    {
        SexCoverSpriteObjs[0].SetActive(true);
        SexCoverSpriteObjs[1].SetActive(false);
        selectSex = 0;


        // femaleModelObj exists only for animals with separate sexes; for the others, only the
        // stored sex changes.
        if (femaleModelObj)
        {
            femaleModelObj.SetActive(false);
            animalModelObj.SetActive(true);

        }
    }

    public void OnTransgenderButton_W()
    {
        SexCoverSpriteObjs[1].SetActive(true);
        SexCoverSpriteObjs[0].SetActive(false);
        selectSex = 1;


        if (femaleModelObj)
        {
            femaleModelObj.SetActive(true);
            animalModelObj.SetActive(false);
            
        }
    }

    public void OnHomeSelect()
    {
        Debug.Log("inin");
        // A placeholder label stops here. If no name is accepted yet, or the label differs from
        // the accepted name, NGUI symbol markup and spaces are removed and 3 to 8 characters are
        // required, so "ab cd" becomes "abcd" and is accepted. A label that already equals the
        // accepted name goes straight on to the map panel.
        if (textLabel.text == "3 to 8 letters")
        {
            playerName = string.Empty;
            return;
        }
        else if (playerName == string.Empty && textLabel.text != "3 to 8 letters")
        {
            string cleanName = NGUIText.StripSymbols(textLabel.text);
            cleanName = cleanName.Replace(" ", string.Empty);
            if (cleanName.Length > 8 || cleanName.Length < 3)
            {
                textLabel.text = "3 to 8 letters";
                return;
            }

            playerName = cleanName;
        }
        else if (textLabel.text != "3 to 8 letters"
            && textLabel.text != playerName)
        {
            string cleanName = NGUIText.StripSymbols(textLabel.text);
            cleanName = cleanName.Replace(" ", string.Empty);
            if (cleanName.Length > 8 || cleanName.Length < 3)
            {
                textLabel.text = "3 to 8 letters";
                return;
            }

            playerName = cleanName;
        }
        else if (playerName == string.Empty)
        {
            return;
        }

        CreatePanel.SetActive(false);

        mapSelectPanelObj = (GameObject)Instantiate(Resources.Load("MapSelectPanel"), Vector3.zero, Quaternion.identity);
        // The panel is parented to the UI camera and its scale and position are reset, so it shows
        // centred at unit scale.
        mapSelectPanelObj.transform.parent = uiCam.transform;
        mapSelectPanelObj.transform.localScale = Vector3.one;
        mapSelectPanelObj.transform.localPosition = Vector3.zero;

    }


    public void MapBackButton()
    {
        CreatePanel.SetActive(true);
        // The panel is destroyed, so the next OnHomeSelect creates a new one.
        Destroy(mapSelectPanelObj);
    }

    public void FoodGroupInfo()
    {
        // camQuad stays hidden while an info panel is open and is shown again by InfoClose;
        // DontRequireReceiver lets the message go unhandled without an error.
        camQuad.SetActive(false);
        GameObject go = (GameObject)Instantiate(Resources.Load("CreateInfoPanel"), Vector3.zero, Quaternion.identity);
        go.transform.parent = uiCam.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.SendMessage("OnFood", SendMessageOptions.DontRequireReceiver);
    }

    public void LifeGroupInfo()
    {
        camQuad.SetActive(false);
        GameObject go = (GameObject)Instantiate(Resources.Load("CreateInfoPanel"), Vector3.zero, Quaternion.identity);
        go.transform.parent = uiCam.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.SendMessage("OnLife", SendMessageOptions.DontRequireReceiver);
    }

    public void InfoClose()
    {
        camQuad.SetActive(true);
    }

    private void SetStat_P(int index)
    {
        // The price is the StatFormula cost at the current level. With 3000 points and a cost of
        // 1000, point becomes 2000 and the level becomes 1; if the cost is too high, only the
        // labels refresh.
        long needPoint = sf.GetStatPoint(statLevels[index], index);

        if (needPoint <= point)
        {
            point -= (int)needPoint;
            statLevels[index]++;
            needLabels[index].text = sf.GetStatPoint(statLevels[index], index).ToString();
        }

        statLevelLabels[index].text = "Lv. " + statLevels[index];
        statLevel_PopupLabels[index].text = "Lv. " + statLevels[index];
        myPointLabel.text = point.ToString();
        popupPointLabel.text = myPointLabel.text;
    }

    private void SetStat_M(int index)
    {
        if (statLevels[index] == 0)
        {
            return;
        }

        // The refund is the cost at the level just dropped to, which is the same price SetStat_P
        // charged to rise from it, so a plus followed by a minus leaves point unchanged. At level
        // 0 the method does nothing.
        statLevels[index]--;
        point += (int)sf.GetStatPoint(statLevels[index], index);
        needLabels[index].text = sf.GetStatPoint(statLevels[index], index).ToString();
        statLevelLabels[index].text = "Lv. " + statLevels[index];
        statLevel_PopupLabels[index].text = "Lv. " + statLevels[index];
        myPointLabel.text = point.ToString();
        popupPointLabel.text = myPointLabel.text;
    }

    /// <summary>
    /// The A, D, S, H and P button pairs map to stat indexes 0 to 4.
    /// </summary>
    public void OnA_P()
    {
        SetStat_P(0);
    }

    public void OnA_M()
    {
        SetStat_M(0);
    }

    public void OnD_P()
    {
        SetStat_P(1);
    }

    public void OnD_M()
    {
        SetStat_M(1);
    }

    public void OnS_P()
    {
        SetStat_P(2);
    }

    public void OnS_M()
    {
        SetStat_M(2);
    }

    public void OnH_P()
    {
        SetStat_P(3);
    }

    public void OnH_M()
    {
        SetStat_M(3);
    }

    public void OnP_P()
    {
        SetStat_P(4);
    }

    public void OnP_M()
    {
        SetStat_M(4);
    }
     


    public void OnSelectMap(int index)
    {
        mapIndex = index;

        popupNameLabel.text = playerName;
        popupSexSprite.spriteName = "Sex_" + selectSex;
        string mapName = string.Empty;

        // Indexes 0 to 6 have names; any other index leaves the label as "Home : " with nothing
        // after it.
        if (mapIndex == 0)
        {
            mapName = "Siberia";
        }
        else if (mapIndex == 1)
        {
            mapName = "Pantanal";
        }
        else if (mapIndex == 2)
        {
            mapName = "Amazon";
        }
        else if (mapIndex == 3)
        {
            mapName = "Sahara";
        }
        else if (mapIndex == 4)
        {
            mapName = "Savanna";
        }
        else if (mapIndex == 5)
        {
            mapName = "Venice";
        }
        else if (mapIndex == 6)
        {
            mapName = "Wild Land";
        }

        popupHomeLabel.text = "Home : " + mapName;
        popupPanl.SetActive(true);

        // The map panel is hidden rather than destroyed, so OffReconfirm can show it again.
        mapSelectPanelObj.SetActive(false);

    }

    public void OffReconfirm()
    {
        popupPanl.SetActive(false);
        mapSelectPanelObj.SetActive(true);
    }

    public void OnStartGame()
    {
        // The name is saved under the same PlayerName-plus-slot key pattern that
        // ConnectAndJoinRandom reads to build the Photon user id. The level always starts at 1,
        // and mapIndex is stored under both MapIndex and MapSelectIndex.
        ObscuredPrefs.SetString("PlayerName" + slot, playerName);
        ObscuredPrefs.SetLong("Point" + slot, point);
        ObscuredPrefs.SetInt("PlayerSex" + slot, selectSex);
        ObscuredPrefs.SetInt("PlayerLevel" + slot, 1);
        ObscuredPrefs.SetInt("Stat_Damege" + slot, statLevels[0]);
        ObscuredPrefs.SetInt("Stat_Defance" + slot, statLevels[1]);
        ObscuredPrefs.SetInt("Stat_Speed" + slot, statLevels[2]);
        ObscuredPrefs.SetInt("Stat_Hp" + slot, statLevels[3]);
        ObscuredPrefs.SetInt("Stat_SkillDamege" + slot, statLevels[4]);
        ObscuredPrefs.SetInt("AnimalCode" + slot, selectedAnimalCode);
        ObscuredPrefs.SetInt("MapIndex" + slot, mapIndex);
        ObscuredPrefs.SetInt("MapSelectIndex" + slot, mapIndex);



        Application.LoadLevel("MovieScene");
    }

}
