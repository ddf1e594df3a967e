/*
 * Drives the character-creation screen through its public button handlers and checks the labels,
 * panels, saved prefs and unlock state that result. OpenCreation builds a CreateManager the way a
 * loaded scene would: it registers the AnimalInfos prefab, gives every public GameObject or
 * Component field a new object through Fill, and only then activates the manager. Each test calls
 * handlers in the order a player would click them, and uses Host.Run to advance time between
 * clicks. The first test reads the saved slot back through a LobbyManager, and the last one uses a
 * fake store to check that an animal unlocks only after an approved purchase.
 */
using System;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class CreationTests : GameTest
{
    // Gives every public object field of c a new object (arrays: 13), as the scene's inspector would.
    static T Fill<T>(T c) where T : Component
    {
        // Only public instance fields are visited, so private and static fields keep their
        // defaults.
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // For an array field the element type decides whether the field is filled, so
            // GameObject[] and Component-derived arrays qualify just like single fields.
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // Value types, strings and other non-scene types are left as they are.
            if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) continue;
            // A single field is also built as a one-element array so that one loop serves both
            // shapes; for example, a UILabel[] field gets 13 labels and a UILabel field gets one.
            Array a = Array.CreateInstance(t, f.FieldType.IsArray ? 13 : 1);
            for (int i = 0; i < a.Length; i++)
            {
                // Each object is named after its field and index, such as foodGroupBlinds0, so no
                // two filled objects share a name.
                GameObject go = Obj(f.Name + i);
                // Every GameObject already has a Transform that AddComponent cannot add again, so
                // Transform fields get the object's own transform.
                a.SetValue(t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : (object)go.AddComponent(t), i);
            }
            // A non-array field takes the single element out of the one-element array.
            f.SetValue(c, f.FieldType.IsArray ? a : a.GetValue(0));
        }
        return c;
    }

    static CreateManager OpenCreation()
    {
        Resources.Prefab("AnimalInfos", typeof(AnimalInfos));
        // The object starts inactive so that the manager's activation code does not run before
        // Fill has set its fields.
        GameObject go = Inactive("CreateManager", typeof(StatFormula));
        CreateManager cm = Fill(go.AddComponent<CreateManager>());
        // Activating only now runs the manager's start-up with every field already filled.
        go.SetActive(true);
        return cm;
    }

    [Fact]
    public void CreatingADeerSavesTheSlotAndTheLobbyShowsIt()
    {
        // Slot 2 makes every key saved by OnStartGame end in 2, and the lobby later reads that
        // same slot.
        ObscuredPrefs.SetInt("Slot", 2);
        CreateManager cm = OpenCreation();
        StatFormula sf = cm.GetComponent<StatFormula>();
        // Before the 1.1 s wait, the first selection only opens the choice panel; the second
        // selection, made after the wait, opens the create panel.
        cm.OnSelectAnimal(1);
        Assert.True(cm.choicePanel.activeSelf);
        Host.Run(1.1f);

        cm.OnSelectAnimal(1);
        Assert.False(cm.choicePanel.activeSelf);
        Assert.True(cm.CreatePanel.activeSelf);
        Assert.Equal("Deer", cm.animalNameLabel.text);
        Assert.Equal("Deer", cm.popupAnimalLabel.text);
        // The deer starts with a 20000-point budget, while the buffalo in the next test starts
        // with 30000.
        Assert.Equal("20000", cm.myPointLabel.text);
        Assert.Equal("3 to 8 letters", cm.textLabel.text);
        Assert.Equal(new[] { true, false, true }, Array.ConvertAll(cm.foodGroupBlinds[..3], b => b.activeSelf));
        Assert.Equal(new[] { false, true }, Array.ConvertAll(cm.lifeGroupBlinds[..2], b => b.activeSelf));
        // Child 0 of spawnPos is the male model and child 1 the female; the male is shown first.
        GameObject male = cm.spawnPos.GetChild(0).gameObject, female = cm.spawnPos.GetChild(1).gameObject;
        Assert.Equal("Deer_M(Clone)", male.name);
        Assert.Equal("Deer_W(Clone)", female.name);
        Assert.True(male.activeSelf && !female.activeSelf);

        cm.OnTransgenderButton_W();
        Assert.True(female.activeSelf && !male.activeSelf && cm.SexCoverSpriteObjs[1].activeSelf);

        // Each of the five stats is raised once, then speed is lowered again, so speed ends at
        // level 0 and costs nothing.
        cm.OnA_P(); cm.OnD_P(); cm.OnS_P(); cm.OnH_P(); cm.OnP_P(); cm.OnS_M();
        long left = 20000;
        // Types 0, 1, 3 and 4 are the four stats left at level 1, and each cost GetStatPoint(0,
        // type) to raise from level 0.
        foreach (int type in new[] { 0, 1, 3, 4 }) left -= sf.GetStatPoint(0, type);
        Assert.Equal(left.ToString(), cm.myPointLabel.text);
        Assert.Equal("Lv. 0", cm.statLevelLabels[2].text);
        // The need label shows what the next level costs, which for speed at level 0 is
        // GetStatPoint(0, 2).
        Assert.Equal(sf.GetStatPoint(0, 2).ToString(), cm.needLabels[2].text);

        // The name is expected to be saved as "BigCat", so the NGUI colour tags and all of the
        // spaces are stripped.
        cm.textLabel.text = " [ff0000]Big Cat[-] ";
        cm.OnHomeSelect();
        Assert.False(cm.CreatePanel.activeSelf);
        Transform mapPanel = cm.uiCam.transform.GetChild(0);

        // Map 4 is shown as the Savanna home, and the popup replaces the map panel.
        cm.OnSelectMap(4);
        Assert.Equal("BigCat", cm.popupNameLabel.text);
        Assert.Equal("Sex_1", cm.popupSexSprite.spriteName);
        Assert.Equal("Home : Savanna", cm.popupHomeLabel.text);
        Assert.True(cm.popupPanl.activeSelf && !mapPanel.gameObject.activeSelf);

        cm.OnStartGame();
        Assert.Equal("MovieScene", Application.loadedLevelName);
        Assert.Equal("BigCat", ObscuredPrefs.GetString("PlayerName2"));
        Assert.Equal(left, ObscuredPrefs.GetLong("Point2"));
        Assert.Equal(1, ObscuredPrefs.GetInt("PlayerSex2"));
        // The stats match the clicks above (1, 1, 0, 1, 1). The deer, selected as index 1, is
        // saved as animal code 7, and map 4 is saved as both MapIndex and MapSelectIndex.
        Assert.Equal(new[] { 1, 1, 0, 1, 1, 7, 4, 4 }, Array.ConvertAll(new[] { "Stat_Damege", "Stat_Defance", "Stat_Speed",
            "Stat_Hp", "Stat_SkillDamege", "AnimalCode", "MapIndex", "MapSelectIndex" }, k => ObscuredPrefs.GetInt(k + 2)));

        // The lobby object is never activated, so its labels come only from the SetSelectInfo
        // call; a new character reads as level 1.
        LobbyManager lobby = Fill(Inactive("Lobby", typeof(FindAnimalString)).AddComponent<LobbyManager>());
        lobby.SetSelectInfo(2);
        Assert.Equal("BigCat", lobby.nameLabel.text);
        Assert.Equal("Lv. 1", lobby.levelLabel.text);
        Assert.Equal("Deer", lobby.animalLabel.text);
    }

    [Fact]
    public void BudgetNamesAndLockedAnimalsFollowTheRules()
    {
        CreateManager cm = OpenCreation();
        StatFormula sf = cm.GetComponent<StatFormula>();
        // Waiting before the first selection lets a single OnSelectAnimal open the create panel
        // directly.
        Host.Run(1.1f);

        cm.OnSelectAnimal(4);
        Assert.Equal("Buffalo", cm.animalNameLabel.text);
        Assert.Equal("30000", cm.myPointLabel.text);
        // The buffalo spawns only one model, unlike the deer's male and female pair.
        Assert.Equal(1, cm.spawnPos.childCount);

        cm.OnPrevAnimal();
        Assert.Equal(3, cm.testN);
        cm.OnSelectAnimal(0);
        // Going back from index 0, which is the camel, lands on the hyena, and going forward again
        // returns to the camel.
        cm.OnPrevAnimal();
        Assert.Equal("Hyena", cm.animalNameLabel.text);
        cm.OnNextAnimal();
        Assert.Equal("Camel", cm.animalNameLabel.text);
        Assert.Equal("20000", cm.myPointLabel.text);

        cm.OnD_P();
        cm.OnSelectAnimal(0); // choosing again resets the popup's levels too
        Assert.Equal("Lv. 0", cm.statLevel_PopupLabels[1].text);
        // A second lowering at level 0 leaves the level at 0 and refunds no extra points, so the
        // budget is back at 20000.
        cm.OnD_P(); cm.OnD_M(); cm.OnD_M();
        Assert.Equal("Lv. 0", cm.statLevelLabels[1].text);
        Assert.Equal("20000", cm.myPointLabel.text);

        // Ten presses stop at level 6 because the cost of level 6, GetStatPoint(6, 0), is more
        // than the points left, as the next two asserts check.
        for (int i = 0; i < 10; i++) cm.OnA_P();
        Assert.Equal("Lv. 6", cm.statLevelLabels[0].text);
        long left = int.Parse(cm.myPointLabel.text);
        Assert.InRange(left, 0, sf.GetStatPoint(6, 0) - 1);
        Assert.Equal(sf.GetStatPoint(6, 0).ToString(), cm.needLabels[0].text);

        // Each rejected name resets the label to the placeholder and keeps the create panel open.
        // The rejected names are two letters once the tags are stripped, eleven letters once the
        // spaces are stripped, and the placeholder itself.
        foreach (string name in new[] { "[b]ab[/b]", "Nine Lett ers", "3 to 8 letters" })
        {
            cm.textLabel.text = name;
            cm.OnHomeSelect();
            Assert.Equal("3 to 8 letters", cm.textLabel.text);
            Assert.True(cm.CreatePanel.activeSelf);
        }
        cm.textLabel.text = "Kitty";
        cm.OnHomeSelect();
        // After going back from the map screen, a bad name is rejected and playerName keeps the
        // last accepted value.
        cm.MapBackButton();
        cm.textLabel.text = "K  t";
        cm.OnHomeSelect();
        Assert.Equal("3 to 8 letters", cm.textLabel.text);
        Assert.Equal("Kitty", (string)cm.playerName);
    }

    [Fact]
    public void InfoPanelsShowTheLanguagesTextAndCloseBackToTheCamera()
    {
        CreateManager cm = OpenCreation();
        GameObject prefab = Resources.Prefab("CreateInfoPanel", typeof(UILabel), typeof(CreateInfoPanel));
        // The prefab's label is wired by hand because Fill is not used on it.
        prefab.GetComponent<CreateInfoPanel>().label = prefab.GetComponent<UILabel>();

        Application.systemLanguage = SystemLanguage.German;
        cm.FoodGroupInfo();
        // Opening an info panel hides camQuad until the panel is closed.
        Assert.False(cm.camQuad.activeSelf);
        CreateInfoPanel panel = cm.uiCam.GetComponentInChildren<CreateInfoPanel>();
        Assert.StartsWith("Nach derEssen Gruppe", panel.label.text);
        panel.OnClose();
        // The closed panel is gone from uiCam only after a frame, so childCount is checked after
        // Host.Frame.
        Host.Frame();
        Assert.True(cm.camQuad.activeSelf);
        Assert.Equal(0, cm.uiCam.transform.childCount);

        Application.systemLanguage = SystemLanguage.French;
        cm.LifeGroupInfo();
        // French has no text of its own here and gets the English wording.
        Assert.StartsWith("According toLife Group", cm.uiCam.GetComponentInChildren<UILabel>().text);
    }

    [Fact]
    public void BuyingALockedAnimalUnlocksItOnlyWhenPaid()
    {
        // The store's static fields keep their values between tests, so they are cleared to make
        // IAPManager initialise again.
        foreach (string f in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(IAPManager).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        UnityPurchasing.SetPrice("wildanimalsonline_buffalo", "$1.99");
        // Animal 5 is already bought, so its price label shows a blank " ".
        ObscuredPrefs.SetBool("AnimalBuy5", true);
        Add<IAPManager>("IAPManager");
        CreateManager cm = OpenCreation();
        CreateSceneIap shop = Fill(Inactive("CreateSceneIap").AddComponent<CreateSceneIap>());
        shop.gameObject.SetActive(true);
        // The wait lets the store initialise and fill in the price labels.
        Host.Run(1.1f);
        Assert.Equal("$1.99", shop.label_price[0].text);
        Assert.Equal(" ", shop.label_price[1].text);

        GameObject button = Obj("BuffaloButton");
        // Without approval the purchase leaves animal 4 locked both in memory and in prefs, and
        // its price stays shown.
        shop.OnBuyAnimal(4, button);
        Assert.False(cm.unRockAnimal[4] || ObscuredPrefs.GetBool("AnimalBuy4"));
        Assert.Equal("$1.99", shop.label_price[0].text);

        UnityPurchasing.Approve("wildanimalsonline_buffalo");
        shop.OnBuyAnimal(4, button);
        Assert.True(cm.unRockAnimal[4] && ObscuredPrefs.GetBool("AnimalBuy4"));
        Assert.Equal(" ", shop.label_price[0].text);
        // With the buffalo unlocked, going forward from index 3 reaches it.
        cm.OnSelectAnimal(3);
        cm.OnNextAnimal();
        Assert.Equal("Buffalo", cm.animalNameLabel.text);
    }
}
