using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
    LobbyManager lobby;

    void OpenLobby()
    {
        GameObject go = Inactive("LobbyManager", typeof(FindAnimalString));
        lobby = go.AddComponent<LobbyManager>();
        lobby.NextBtn = Obj("NextBtn");
        lobby.PrevBtn = Obj("PrevBtn");
        lobby.slotViewObj = Obj("SlotView");
        lobby.viewObjs = Obj("Views");
        lobby.stateObjs = Obj("States");
        lobby.newPlayerObj = Obj("NewPlayer");
        lobby.PlaySpriteObj = Obj("PlaySprite");
        lobby.lockObj = Obj("Lock");
        lobby.slotBuyButton = Obj("SlotBuy");
        lobby.playButton = Obj("Play");
        lobby.rankSprite = Add<UISprite>("Rank");
        lobby.eaterSprite = Add<UISprite>("Eater");
        lobby.soundButtonSprite = Add<UISprite>("Sound");
        lobby.levelLabel = Add<UILabel>("Level");
        lobby.nameLabel = Add<UILabel>("Name");
        lobby.animalLabel = Add<UILabel>("Animal");
        go.SetActive(true);
        Host.Frame();
    }

    [Fact]
    public void BrowsingSlotsFillsTheLabelsFromTheSavedSlots()
    {
        SaveSlot(1, "Bambi", 7, 37);
        ObscuredPrefs.SetInt("Slot", 0);
        OpenLobby();

        Assert.True(lobby.newPlayerObj.activeSelf);
        Assert.False(lobby.PrevBtn.activeSelf);

        lobby.OnNext();
        Assert.False(lobby.newPlayerObj.activeSelf);
        Assert.Equal("Bambi", lobby.nameLabel.text);
        Assert.Equal("Lv. 37", lobby.levelLabel.text);
        Assert.Equal("class_ui_3", lobby.rankSprite.spriteName);
        Assert.Equal("Eater_1", lobby.eaterSprite.spriteName);
        Assert.Equal("Deer", lobby.animalLabel.text);
        Assert.Equal(1, ObscuredPrefs.GetInt("Slot"));

        lobby.OnNext();
        lobby.OnNext();
        Assert.True(lobby.lockObj.activeSelf);
        Assert.True(lobby.slotBuyButton.activeSelf);
        lobby.OnNext();
        Assert.False(lobby.NextBtn.activeSelf);
    }
}
