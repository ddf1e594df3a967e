/*
 * Tests the in-room friend list. Each player owns a FriendPhotonObject whose stream carries name,
 * animal, rank, sex, baby flag and player view id. Its buttons send likes, dislikes, find, baby
 * and fight requests by RPC to that entry's owner. Join fills the shared scene and own fields, and
 * Entry builds a remote owner, an optional player copy and an entry fed by one stream read.
 * Requests from others are sent as RPCs on own, and results are read from ObscuredPrefs and the
 * entries' buttons.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class RoomFriendsTests : GameTest
{
    MapScene scene;
    FriendPhotonObject own;

    // The map with the local player (Bambi, sex 0) standing in the room.
    void Join()
    {
        scene = MapScene.Build(7);
        scene.JoinRoom();
        own = scene.spawner.friendObject.GetComponent<FriendPhotonObject>();
    }

    // A copy owned by a remote player: instantiated, then handed to that player before its Start runs.
    static GameObject Remote(string prefab, PhotonPlayer owner, Vector3 position = default(Vector3))
    {
        GameObject go = PhotonNetwork.Instantiate(prefab, position, Quaternion.identity, 0);
        // Set before the next frame so the copy's setup sees the remote owner.
        go.GetPhotonView().ownerId = owner.ID;
        return go;
    }

    // Another player's entry once its owner's stream arrived (name, animal, rank, sex, baby, player view id).
    static FriendPhotonObject Entry(string userId, string sex = "Sex_1", bool baby = false, Vector3? playerAt = null, string prefab = "FriendPhotonObject")
    {
        PhotonPlayer owner = PhotonServer.AddRemotePlayer(userId);
        // vid stays -1 when no player copy is made.
        int vid = playerAt == null ? -1 : Remote("Players/7", owner, playerAt.Value).GetPhotonView().viewID;
        GameObject go = Remote(prefab, owner);
        Host.Frame();
        PhotonServer.Serialize(go.GetPhotonView(), new PhotonStream(false, userId, "Wolf", "class_ui_2", sex, baby, vid));
        return go.GetComponent<FriendPhotonObject>();
    }

    static string Pref(string key) { return ObscuredPrefs.GetString(key); }

    [Fact]
    public void EntriesJoinTheListAndFriendsAreSavedFirst()
    {
        // Amy is already a saved friend before joining.
        ObscuredPrefs.SetString("Friends_Code0", "Amy");
        ObscuredPrefs.SetString("Friends_Name0", "Amy");
        Join();
        Assert.Same(scene.friendList.gridObj, own.chidsObj.transform.parent);
        // The own entry sits in the grid but stays hidden, with its name in red.
        Assert.False(own.chidsObj.activeSelf);
        Assert.Equal(Color.red, own.nameLabel.color);
        Assert.Equal("Bambi Deer class_ui_0 Sex_0", own.nameLabel.text + " " + own.animalLabel.text + " " + own.rankSprite.spriteName + " " + own.sexSprite.spriteName);

        FriendPhotonObject rex = Entry("Rex"), amy = Entry("Amy");
        Assert.Same(scene.friendList.gridObj, rex.chidsObj.transform.parent);
        Assert.True(rex.chidsObj.activeSelf);
        Assert.Equal("Rex Wolf class_ui_2 Sex_1", rex.nameLabel.text + " " + rex.animalLabel.text + " " + rex.rankSprite.spriteName + " " + rex.sexSprite.spriteName);
        // Rex, not a friend, shows Add; Amy, already saved, shows Delete.
        Assert.True(rex.addButton.activeSelf && !rex.delButton.activeSelf);
        Assert.True(amy.delButton.activeSelf && !amy.addButton.activeSelf);

        // New friends go in front of the "/"-joined lists, giving Rex/Amy; deleting Amy leaves
        // Rex.
        rex.AddFriend();
        Assert.Equal("Rex/Amy", Pref("Friends_Code0"));
        Assert.Equal("Rex/Amy", Pref("Friends_Name0"));
        Assert.Equal(1, ObscuredPrefs.GetInt("AddFriendCount0"));
        Assert.True(rex.delButton.activeSelf);
        amy.DelFriend();
        Assert.Equal("Rex", Pref("Friends_Code0"));
        Assert.Equal("Rex", Pref("Friends_Name0"));
        Assert.True(amy.addButton.activeSelf);

        // A list of 20 codes is full: adding changes neither the list nor the add count.
        string full = string.Join("/", Enumerable.Range(0, 20));
        ObscuredPrefs.SetString("Friends_Code0", full);
        amy.AddFriend();
        Assert.Equal(full, Pref("Friends_Code0"));
        Assert.Equal(1, ObscuredPrefs.GetInt("AddFriendCount0"));

        // A zombie player's entry is hidden from the living.
        Assert.False(Entry("Zed", prefab: "ZombieFriendPhotonObject").chidsObj.activeSelf);
    }

    [Fact]
    public void ALikeOrADislikeGoesToTheEntrysOwnerAndOnesReceivedMoveTheCountsHonorAndHp()
    {
        Join();
        PlayerStat ps = scene.player.GetComponent<PlayerStat>();
        ps.maxHP = 90;
        float max = ps.GetMaxHp();
        scene.friendList.goodPopupObj.SetActive(false);
        ObscuredPrefs.SetInt("GoodCount0", 9);
        ObscuredPrefs.SetInt("BadCount0", 9);
        ObscuredPrefs.SetInt("Honor0", 1);
        ps.curHP = 1;
        FriendPhotonObject rex = Entry("Rex"), amy = Entry("Amy");
        // Only the first choice per entry is sent, a like to Rex and a dislike to Amy. Sending
        // changes nothing locally but shows the popup and switches Rex's buttons off.
        rex.OnLike();
        rex.OnBed();
        rex.OnLike();
        amy.OnBed();
        amy.OnLike();
        Assert.Equal(new[] { "SetLike -> " + rex.photonView.owner, "SetBed -> " + amy.photonView.owner },
            PhotonServer.rpcs.Where(r => r.method == "SetLike" || r.method == "SetBed").Select(r => r.ToString()));
        Assert.Equal(9, ObscuredPrefs.GetInt("GoodCount0"));
        Assert.Equal(1f, (float)ps.curHP);
        Assert.True(scene.friendList.goodPopupObj.activeSelf);
        Assert.True(rex.likeOffBtn.activeSelf && rex.badOffBtn.activeSelf && !rex.likeOnBtn.activeSelf);

        // What others send reaches this player's own entry.
        own.photonView.RPC("SetLike", PhotonNetwork.player);
        // A like received takes the good count from 9 to 10 and honour from 1 to 2, and refills HP
        // to max. A dislike raises the bad count, takes honour back to 1 and removes a third of
        // max HP.
        Assert.Equal(10, ObscuredPrefs.GetInt("GoodCount0"));
        Assert.Equal(2, ObscuredPrefs.GetInt("Honor0"));
        Assert.Equal(max, (float)ps.curHP);
        own.photonView.RPC("SetBed", PhotonNetwork.player);
        Assert.Equal(10, ObscuredPrefs.GetInt("BadCount0"));
        Assert.Equal(1, ObscuredPrefs.GetInt("Honor0"));
        Assert.Equal(max - max / 3, (float)ps.curHP, 3);

        // At the 20th dislike honour stays at 1, and HP 2 falls only to 1.
        ObscuredPrefs.SetInt("BadCount0", 19);
        ps.curHP = 2;
        own.photonView.RPC("SetBed", PhotonNetwork.player);
        Assert.Equal(20, ObscuredPrefs.GetInt("BadCount0"));
        Assert.Equal(1, ObscuredPrefs.GetInt("Honor0"));
        Assert.Equal(1f, (float)ps.curHP);
    }

    [Fact]
    public void TheArrowTurnsToTheChosenPlayerAndHidesWhenDroppedOrGone()
    {
        Join();
        // Rex stands at +x and Amy at -z from the player, so the arrow's yaw is 90 then 180
        // degrees.
        FriendPhotonObject rex = Entry("Rex", playerAt: new Vector3(10, 0, 0));
        FriendPhotonObject amy = Entry("Amy", playerAt: new Vector3(0, 0, -10));
        PlayerFindArrow arrow = scene.player.GetComponentInChildren<PlayerFindArrow>();
        rex.OnFind();
        Host.Frame();
        Assert.True(rex.findSprite.activeSelf && arrow.arrowObj.activeSelf);
        Assert.Equal(90f, arrow.transform.eulerAngles.y, 1);

        // Choosing another entry turns the first off; choosing the same one again drops it, hides
        // the arrow and resets tVid to -1.
        amy.OnFind();
        Host.Run(0.3f);
        Assert.False(rex.findSprite.activeSelf);
        Assert.True(amy.findSprite.activeSelf);
        Assert.Equal(180f, arrow.transform.eulerAngles.y, 1);

        amy.OnFind();
        Host.Frame();
        Assert.False(amy.findSprite.activeSelf || arrow.arrowObj.activeSelf);
        Assert.Equal(-1, PlayerFindManager.instance.tVid);

        rex.OnFind();
        Host.Frame();
        Assert.True(arrow.arrowObj.activeSelf);
        // Destroying the chosen player's object hides the arrow within two frames.
        Object.Destroy(PlayerFindManager.instance.targetTr.gameObject);
        Host.Frame();
        Host.Frame();
        Assert.False(arrow.arrowObj.activeSelf);
    }

    [Fact]
    public void ABabyRequestToAnOppositeSexPlayerLeadsBothToTheLoveRoomOnce()
    {
        Join();
        // A same-sex entry and one flagged as baby can't be asked, while Rex can, once.
        FriendPhotonObject same = Entry("Amy", "Sex_0"), mum = Entry("Mum", "Sex_1", true), rex = Entry("Rex");
        Assert.True(same.impossBtn.activeSelf && !same.possBtn.activeSelf);
        Assert.True(mum.impossBtn.activeSelf && !mum.possBtn.activeSelf);
        Assert.True(rex.possBtn.activeSelf);
        rex.OnBaby();
        PhotonRpc ask = PhotonServer.rpcs.Last();
        Assert.Equal("SendBaby -> " + rex.photonView.owner, ask.ToString());
        // The request carries the own entry's view id.
        Assert.Equal(own.photonView.viewID, ask.args[0]);
        Assert.True(rex.impossBtn.activeSelf && !rex.possBtn.activeSelf);

        // Rex asks too: his request reaches this player's own entry and lights the call on his.
        own.photonView.RPC("SendBaby", PhotonNetwork.player, rex.photonView.viewID);
        Assert.True(rex.wantBabyBtn.activeSelf);
        Assert.Equal("btn_friend_red", scene.friendList.listBtnSprite.spriteName);

        // Answering Rex sends and saves the local user id as the love room name, leaves
        // IsMain_Love false, selects map index 50 and closes the list.
        string me = PhotonNetwork.player.userId;
        rex.OnCallBaby();
        PhotonRpc call = PhotonServer.rpcs.Last();
        Assert.Equal("CallOnBaby -> " + rex.photonView.owner, call.ToString());
        Assert.Equal(me, call.args[0]);
        Assert.Equal(me, Pref("LoveRoomName"));
        Assert.False(ObscuredPrefs.GetBool("IsMain_Love"));
        Assert.Equal(50, ObscuredPrefs.GetInt("MapSelectIndex0"));
        Assert.False(scene.friendList.listObj.activeSelf);

        // After Rex's call arrives, a fight call changes nothing: after 1.1 s the love scene
        // loads, the love room name is kept and no fight room is saved.
        own.photonView.RPC("CallOnBaby", PhotonNetwork.player, "Rex");
        rex.OnCallFight();
        Host.Run(1.1f);
        Assert.Equal("LoveInScene", Application.loadedLevelName);
        Assert.Equal(me, Pref("LoveRoomName"));
        Assert.Equal("", Pref("FightRoomName"));
        Assert.Null(PhotonNetwork.room);
    }

    [Fact]
    public void AFightRequestIsSentOnceAndItsCallLeadsToTheFightRoom()
    {
        Join();
        FriendPhotonObject rex = Entry("Rex");
        // The second press sends nothing more.
        rex.OnFight();
        rex.OnFight();
        PhotonRpc ask = Assert.Single(PhotonServer.rpcs, r => r.method == "SendFight");
        Assert.Same(rex.photonView.owner, ask.target);
        Assert.True(rex.noFightBtn.activeSelf && !rex.fBtn.activeSelf && !rex.fCBtn.activeSelf);

        // Rex's request reaches this player's own entry and lights the call on his; his call follows.
        own.photonView.RPC("SendFight", PhotonNetwork.player, rex.photonView.viewID);
        Assert.True(rex.fCBtn.activeSelf && !rex.fBtn.activeSelf);
        Assert.Equal("btn_friend_red", scene.friendList.listBtnSprite.spriteName);
        // Rex's call saves Rex as the fight room name, sets IsMain_Fight, selects map index 51 and
        // closes the list; FightScene loads 1.1 s later.
        own.photonView.RPC("CallOnFight", PhotonNetwork.player, "Rex");
        Assert.Equal("Rex", Pref("FightRoomName"));
        Assert.True(ObscuredPrefs.GetBool("IsMain_Fight"));
        Assert.Equal(51, ObscuredPrefs.GetInt("MapSelectIndex0"));
        Assert.False(scene.friendList.listObj.activeSelf);
        Host.Run(1.1f);
        Assert.Equal("FightScene", Application.loadedLevelName);
    }
}
