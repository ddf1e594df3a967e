/*
 * Drives ZombieLobbyManager's two slots, 6 and 7, through its select, start, name and delete
 * handlers. Selecting swaps the background sprites and icons. Starting an empty slot opens the
 * create panel. Starting a named slot saves it as current with its animal code and loads
 * SceneChanger. A delete first shows the confirm panel, then clears only that slot's records and
 * labels.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class ZombieLobbyTests : GameTest
{
    ZombieLobbyManager zombie;

    /// <summary>
    /// Arrays are filled while inactive so they exist when the manager starts; index 0 of each pair
    /// is slot 6, index 1 slot 7, and createObjs holds create, main and confirm panels.
    /// </summary>
    void OpenZombieLobby()
    {
        GameObject go = Inactive("ZombieLobby");
        zombie = go.AddComponent<ZombieLobbyManager>();
        zombie.selectBgs = new[] { Add<UISprite>("Bg6"), Add<UISprite>("Bg7") };
        zombie.selectIcons = new[] { Obj("Icon6"), Obj("Icon7") };
        zombie.slotLabels_0 = new[] { Add<UILabel>("Lv6"), Add<UILabel>("Name6"), Add<UILabel>("Stat6") };
        zombie.slotLabels_1 = new[] { Add<UILabel>("Lv7"), Add<UILabel>("Name7"), Add<UILabel>("Stat7") };
        zombie.createObjs = new[] { Inactive("Create"), Obj("Main"), Inactive("Confirm") };
        go.SetActive(true);
        Host.Frame();
    }

    [Fact]
    public void AnEmptySlotOpensCreationAndANamedOneStarts()
    {
        // With Slot at 2, slot 6 starts on sprite _1 and OnSelect_1 moves it to slot 7.
        ObscuredPrefs.SetInt("Slot", 2);
        OpenZombieLobby();
        Assert.Equal("Zombie_Dog_Slot_1", zombie.selectBgs[0].spriteName);

        zombie.OnSelect_1();
        Assert.Equal("Zombie_Dog_Slot_0", zombie.selectBgs[0].spriteName);
        Assert.True(zombie.selectIcons[1].activeSelf);
        zombie.OnStart();
        Assert.True(zombie.createObjs[0].activeSelf);
        Assert.False(zombie.createObjs[1].activeSelf);
        Assert.Equal("", Application.loadedLevelName);

        // Naming fills slot 7's labels at level 1 and stores sex 1.
        zombie.OnSetPlayerName("Rot");
        Assert.Equal("Lv. 1", zombie.slotLabels_1[0].text);
        Assert.Equal("Rot", zombie.slotLabels_1[1].text);
        Assert.Equal(1, ObscuredPrefs.GetInt("PlayerSex7"));
        zombie.OnStart();
        Assert.Equal(7, ObscuredPrefs.GetInt("Slot"));
        Assert.Equal(100, ObscuredPrefs.GetInt("AnimalCode7"));
        Assert.Equal("SceneChanger", Application.loadedLevelName);
    }

    [Fact]
    public void DeleteAsksFirstThenClearsOnlyThatSlot()
    {
        // KillCount7 and Trophy4/7 belong to slot 7, so slot 6 must survive its delete.
        SaveSlot(7, "Husk", 0, 2);
        SaveSlot(6, "Ghoul", 0, 4);
        ObscuredPrefs.SetInt("KillCount7", 3);
        ObscuredPrefs.SetInt("Trophy4/7", 2);
        OpenZombieLobby();
        Assert.Equal("Kill : 3  /  Death : 0  /  Honor : 0", zombie.slotLabels_1[2].text);

        // The first delete only shows the confirm panel, and the labels still read level 2 until
        // OnDelete confirms.
        zombie.OnDelete_1();
        Assert.True(zombie.createObjs[2].activeSelf);
        Assert.Equal("Lv. 2", zombie.slotLabels_1[0].text);
        zombie.OnDelete();
        Assert.Equal(" ", zombie.slotLabels_1[0].text);
        Assert.Equal(0, ObscuredPrefs.GetInt("KillCount7"));
        Assert.False(PlayerPrefs.HasKey("Trophy4/7")); // a new character here starts with no trophy ranks
        Assert.Equal("Lv. 4", zombie.slotLabels_0[0].text);

        // Deleting the emptied slot leaves the confirm panel hidden, and start then uses slot 6,
        // storing code 99.
        zombie.createObjs[2].SetActive(false);
        zombie.OnDelete_1();
        Assert.False(zombie.createObjs[2].activeSelf);
        zombie.OnStart();
        Assert.Equal(99, ObscuredPrefs.GetInt("AnimalCode6"));
        Assert.Equal("SceneChanger", Application.loadedLevelName);
    }
}
