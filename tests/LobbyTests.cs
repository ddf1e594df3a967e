/*
 * Drives the lobby screen through its button handlers and checks what each one shows and saves.
 * OpenLobby builds the manager inactive, wires every UI reference, then activates it and runs one
 * frame. Each test therefore saves its slots and the "Slot" preference before calling OpenLobby,
 * because that preference sets the slot the lobby opens on. The tests cover browsing slots, the
 * play button's scene choice, a slot's model under a drag, sound and deletion, and buying a locked
 * slot through the store.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class LobbyTests : GameTest
{
    LobbyManager lobby;

    void OpenLobby()
    {
        // The object is built inactive, so every reference below is set before the lobby component
        // is activated.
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
        // Only slot 1 holds a save and "Slot" is 0, so the lobby opens on the empty slot 0, with
        // the new-player panel shown and no previous button.
        SaveSlot(1, "Bambi", 7, 37);
        ObscuredPrefs.SetInt("Slot", 0);
        OpenLobby();

        Assert.True(lobby.newPlayerObj.activeSelf);
        Assert.False(lobby.PrevBtn.activeSelf);

        // Moving to slot 1 fills the labels and sprites from that slot's save and writes the new
        // index back to "Slot".
        lobby.OnNext();
        Assert.False(lobby.newPlayerObj.activeSelf);
        Assert.Equal("Bambi", lobby.nameLabel.text);
        Assert.Equal("Lv. 37", lobby.levelLabel.text);
        Assert.Equal("class_ui_3", lobby.rankSprite.spriteName);
        Assert.Equal("Eater_1", lobby.eaterSprite.spriteName);
        Assert.Equal("Deer", lobby.animalLabel.text);
        Assert.Equal(1, ObscuredPrefs.GetInt("Slot"));

        // Two more steps reach slot 3, which is locked and offers the buy button. One further step
        // reaches slot 4, the last, where the next button is hidden; OnPreview steps back and
        // shows it again.
        lobby.OnNext();
        lobby.OnNext();
        Assert.True(lobby.lockObj.activeSelf);
        Assert.True(lobby.slotBuyButton.activeSelf);
        lobby.OnNext();
        Assert.False(lobby.NextBtn.activeSelf);
        lobby.OnPreview();
        Assert.True(lobby.NextBtn.activeSelf);
    }

    [Fact]
    public void PlayLoadsTheGameForAUsedSlotAndCreationForAnEmptyOne()
    {
        SaveSlot(2, "Leo", 21, 5);
        ObscuredPrefs.SetInt("MapIndex2", 3);
        // A saved index of 9 is out of range, and the lobby opens on 4, the last slot.
        ObscuredPrefs.SetInt("Slot", 9);
        OpenLobby();
        Assert.Equal(4, lobby.slotIndex);
        Assert.False(lobby.NextBtn.activeSelf);

        // Two steps back reach slot 2, which has a save, so play loads SceneChanger and copies
        // MapIndex2 into MapSelectIndex2.
        lobby.OnPreview();
        lobby.OnPreview();
        lobby.OnPlayButton();
        Assert.Equal("SceneChanger", Application.loadedLevelName);
        Assert.Equal(3, ObscuredPrefs.GetInt("MapSelectIndex2"));

        OpenLobby();
        // One step back lands on an empty slot, so play opens player creation instead, and the
        // slot is saved as 1.
        lobby.OnPreview();
        lobby.OnPlayButton();
        Assert.Equal("PlayerCreateScene", Application.loadedLevelName);
        Assert.Equal(1, ObscuredPrefs.GetInt("Slot"));
    }

    /// <summary>
    /// Builds a model spawner for one slot, tagged "ZEN". It stays inactive until its slot and view
    /// quad are set.
    /// </summary>
    LobbyAnimalSpwan Spawner(int slot, GameObject quad)
    {
        GameObject go = Inactive("Spawn" + slot, typeof(LobbyAnimalSpwan));
        go.tag = "ZEN";
        LobbyAnimalSpwan spawn = go.GetComponent<LobbyAnimalSpwan>();
        spawn.slot = slot;
        spawn.viewQuad = quad;
        go.SetActive(true);
        return spawn;
    }

    /// <summary>
    /// Simulates a drag: the left button is held across two frames while the pointer moves 30
    /// pixels to the right, and is then released.
    /// </summary>
    void Drag(float x)
    {
        Input.SetMouseButton(0, true);
        Input.mousePosition = new Vector3(x, 360, 0);
        Host.Frame();
        Input.mousePosition = new Vector3(x + 30, 360, 0);
        Host.Frame();
        Input.SetMouseButton(0, false);
    }

    [Fact]
    public void TheSlotsModelLoadsTurnsUnderADragAndGoesWithTheSlot()
    {
        // Slot 1 is expected to show a Deer_W model and slot 2 an Elephant model, while slot 0 has
        // no save, so its quad is hidden.
        SaveSlot(2, "Kim", 3, 9);
        SaveSlot(1, "Doe", 7, 12, 1);
        ObscuredPrefs.SetLong("Point1", 500);
        OpenLobby();
        DragQuad quad = Add<DragQuad>("Quad");
        quad.index = 1;
        LobbyAnimalSpwan spawn = Spawner(1, quad.gameObject);
        LobbyAnimalSpwan other = Spawner(2, Obj("Quad2"));
        GameObject quad0 = Obj("Quad0");
        Spawner(0, quad0);
        quad.drag_object = spawn.gameObject;
        Drag_GameObject turner = spawn.gameObject.AddComponent<Drag_GameObject>();
        turner.index = 1;
        turner.drag_object = spawn.gameObject;
        Host.Frame();
        Assert.Equal("Deer_W(Clone)", spawn.transform.GetChild(0).name);
        Assert.Equal("Elephant(Clone)", other.transform.GetChild(0).name);
        Assert.False(quad0.activeSelf);

        // With the quad first pressed and then released, the three drags together leave the slot-1
        // model at a yaw of 300 degrees.
        quad.SendMessage("OnPress", true);
        Drag(100);
        quad.SendMessage("OnPress", false);
        Drag(100);
        Drag(640);
        Assert.Equal(300f, spawn.transform.eulerAngles.y, 2);

        Assert.Equal(1f, AudioListener.volume); // no saved choice yet: sound on
        // Toggling sound mutes the listener and stores false under "isSoundOn".
        lobby.SoundOnOff();
        Assert.Equal(0f, AudioListener.volume);
        Assert.False(ObscuredPrefs.GetBool("isSoundOn", true));

        // Deleting clears slot 1: after a frame its model is gone, its level and point keys are
        // removed, and the new-player panel shows. Slot 2's model stays.
        lobby.OnDeleteCharacter();
        Host.Frame();
        Assert.Equal(0, spawn.transform.childCount);
        Assert.Equal(1, other.transform.childCount);
        Assert.False(PlayerPrefs.HasKey("PlayerLevel1") || PlayerPrefs.HasKey("Point1"));
        Assert.True(lobby.newPlayerObj.activeSelf);
    }

    [Fact]
    public void BuyingASlotUnlocksItOnlyOnceTheStoreApproves()
    {
        // The store and LobbyIap exist before the lobby opens on slot 3, a locked slot.
        PurchaseTests.OpenStore();
        Add<LobbyIap>("LobbyIap");
        ObscuredPrefs.SetInt("Slot", 3);
        OpenLobby();

        // Before the store approves the product, the button leaves the slot locked, play hidden
        // and IsNoADS unset.
        lobby.OnSlotBuyButton();
        Assert.True(lobby.lockObj.activeSelf);
        Assert.False(lobby.playButton.activeSelf);
        Assert.False(ObscuredPrefs.GetBool("IsNoADS"));

        // Once the slot product is approved, the same button unlocks the slot, shows play and sets
        // IsNoADS.
        UnityPurchasing.Approve("wildanimalsonline_slot1");
        lobby.OnSlotBuyButton();
        Assert.False(lobby.lockObj.activeSelf || lobby.slotBuyButton.activeSelf);
        Assert.True(lobby.playButton.activeSelf);
        Assert.True(ObscuredPrefs.GetBool("IsNoADS"));

        // The next slot is still locked, and a fresh lobby shows the play button again.
        lobby.OnNext();
        Assert.True(lobby.lockObj.activeSelf);
        OpenLobby();
        Assert.True(lobby.playButton.activeSelf);
    }
}
