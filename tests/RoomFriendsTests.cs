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
        go.GetPhotonView().ownerId = owner.ID;
        return go;
    }

    // Another player's entry once its owner's stream arrived (name, animal, rank, sex, baby, player view id).
    static FriendPhotonObject Entry(string userId, string sex = "Sex_1", bool baby = false, Vector3? playerAt = null)
    {
        PhotonPlayer owner = PhotonServer.AddRemotePlayer(userId);
        int vid = playerAt == null ? -1 : Remote("Players/7", owner, playerAt.Value).GetPhotonView().viewID;
        GameObject go = Remote("FriendPhotonObject", owner);
        Host.Frame();
        PhotonServer.Serialize(go.GetPhotonView(), new PhotonStream(false, userId, "Wolf", "class_ui_2", sex, baby, vid));
        return go.GetComponent<FriendPhotonObject>();
    }

    static string Pref(string key) { return ObscuredPrefs.GetString(key); }

    [Fact]
    public void EntriesJoinTheListAndFriendsAreSavedFirst()
    {
        ObscuredPrefs.SetString("Friends_Code0", "Amy");
        ObscuredPrefs.SetString("Friends_Name0", "Amy");
        Join();
        Assert.Same(scene.friendList.gridObj, own.chidsObj.transform.parent);
        Assert.False(own.chidsObj.activeSelf);
        Assert.Equal(Color.red, own.nameLabel.color);
        Assert.Equal("Bambi Deer class_ui_0 Sex_0", own.nameLabel.text + " " + own.animalLabel.text + " " + own.rankSprite.spriteName + " " + own.sexSprite.spriteName);

        FriendPhotonObject rex = Entry("Rex"), amy = Entry("Amy");
        Assert.Same(scene.friendList.gridObj, rex.chidsObj.transform.parent);
        Assert.True(rex.chidsObj.activeSelf);
        Assert.Equal("Rex Wolf class_ui_2 Sex_1", rex.nameLabel.text + " " + rex.animalLabel.text + " " + rex.rankSprite.spriteName + " " + rex.sexSprite.spriteName);
        Assert.True(rex.addButton.activeSelf && !rex.delButton.activeSelf);
        Assert.True(amy.delButton.activeSelf && !amy.addButton.activeSelf);

        rex.AddFriend();
        Assert.Equal("Rex/Amy", Pref("Friends_Code0"));
        Assert.Equal("Rex/Amy", Pref("Friends_Name0"));
        Assert.Equal(1, ObscuredPrefs.GetInt("AddFriendCount0"));
        Assert.True(rex.delButton.activeSelf);
        amy.DelFriend();
        Assert.Equal("Rex", Pref("Friends_Code0"));
        Assert.Equal("Rex", Pref("Friends_Name0"));
        Assert.True(amy.addButton.activeSelf);

        string full = string.Join("/", Enumerable.Range(0, 20));
        ObscuredPrefs.SetString("Friends_Code0", full);
        amy.AddFriend();
        Assert.Equal(full, Pref("Friends_Code0"));
        Assert.Equal(1, ObscuredPrefs.GetInt("AddFriendCount0"));

        // A zombie's entry is hidden from the living.
        ((GameObject)Resources.Load("FriendPhotonObject")).tag = "Zombie";
        Assert.False(Entry("Zed").chidsObj.activeSelf);
    }

    [Fact]
    public void ALikeOrADislikePerEntryMovesTheOwnersCountsHonorAndHp()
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
        // The RPC to the owner runs on this one copy, so the owner's prefs and player are the local ones.
        FriendPhotonObject rex = Entry("Rex");
        rex.OnLike();
        rex.OnBed();
        rex.OnLike();
        Assert.Equal(10, ObscuredPrefs.GetInt("GoodCount0"));
        Assert.Equal(9, ObscuredPrefs.GetInt("BadCount0"));
        Assert.Equal(2, ObscuredPrefs.GetInt("Honor0"));
        Assert.Equal(max, (float)ps.curHP);
        Assert.True(scene.friendList.goodPopupObj.activeSelf);
        Assert.True(rex.likeOffBtn.activeSelf && rex.badOffBtn.activeSelf && !rex.likeOnBtn.activeSelf);

        FriendPhotonObject amy = Entry("Amy");
        amy.OnBed();
        amy.OnLike();
        Assert.Equal(10, ObscuredPrefs.GetInt("BadCount0"));
        Assert.Equal(10, ObscuredPrefs.GetInt("GoodCount0"));
        Assert.Equal(1, ObscuredPrefs.GetInt("Honor0"));
        Assert.Equal(max - max / 3, (float)ps.curHP, 3);

        ObscuredPrefs.SetInt("BadCount0", 19);
        ps.curHP = 2;
        Entry("Zed").OnBed();
        Assert.Equal(20, ObscuredPrefs.GetInt("BadCount0"));
        Assert.Equal(1, ObscuredPrefs.GetInt("Honor0"));
        Assert.Equal(1f, (float)ps.curHP);
    }

    [Fact]
    public void TheArrowTurnsToTheChosenPlayerAndHidesWhenDroppedOrGone()
    {
        Join();
        // Other players' copies keep their grounder on.
        Add<RootMotion.FinalIK.GrounderQuadruped>("Grounder", ((GameObject)Resources.Load("Players/7")).transform);
        FriendPhotonObject rex = Entry("Rex", playerAt: new Vector3(10, 0, 0));
        FriendPhotonObject amy = Entry("Amy", playerAt: new Vector3(0, 0, -10));
        PlayerFindArrow arrow = scene.player.GetComponentInChildren<PlayerFindArrow>();
        rex.OnFind();
        Host.Frame();
        Assert.True(rex.findSprite.activeSelf && arrow.arrowObj.activeSelf);
        Assert.Equal(90f, arrow.transform.eulerAngles.y, 1);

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
        Object.Destroy(PlayerFindManager.instance.targetTr.gameObject);
        Host.Frame();
        Host.Frame();
        Assert.False(arrow.arrowObj.activeSelf);
    }

    [Fact]
    public void ABabyRequestToAnOppositeSexPlayerLeadsBothToTheLoveRoomOnce()
    {
        Join();
        own.wantBabyBtn.SetActive(false);
        FriendPhotonObject same = Entry("Amy", "Sex_0"), mum = Entry("Mum", "Sex_1", true);
        Assert.True(same.impossBtn.activeSelf && !same.possBtn.activeSelf);
        Assert.True(mum.impossBtn.activeSelf && !mum.possBtn.activeSelf);
        mum.OnBaby();
        Assert.False(own.wantBabyBtn.activeSelf);
        Assert.NotEqual("btn_friend_red", scene.friendList.listBtnSprite.spriteName);

        // Each SendBaby/CallOnBaby runs here, on the one copy: the answering side's list is this list.
        FriendPhotonObject rex = Entry("Rex");
        Assert.True(rex.possBtn.activeSelf);
        rex.OnBaby();
        Assert.True(rex.impossBtn.activeSelf && !rex.possBtn.activeSelf);
        Assert.True(own.wantBabyBtn.activeSelf);
        Assert.Equal("btn_friend_red", scene.friendList.listBtnSprite.spriteName);

        string me = PhotonNetwork.player.userId;
        rex.OnCallBaby();
        PhotonRpc call = PhotonServer.rpcs.Last();
        Assert.Equal("CallOnBaby", call.method);
        Assert.Same(rex.photonView.owner, call.target);
        Assert.Equal(me, call.args[0]);
        Assert.Equal(me, Pref("LoveRoomName"));
        Assert.True(ObscuredPrefs.GetBool("IsMain_Love"));
        Assert.Equal(50, ObscuredPrefs.GetInt("MapSelectIndex0"));
        Assert.False(scene.friendList.listObj.activeSelf);

        rex.OnCallFight();
        Host.Run(1.1f);
        Assert.Equal("LoveInScene", Application.loadedLevelName);
        Assert.Equal("", Pref("FightRoomName"));
        Assert.Null(PhotonNetwork.room);
    }

    [Fact]
    public void AFightRequestIsSentOnceAndItsCallLeadsToTheFightRoom()
    {
        Join();
        FriendPhotonObject rex = Entry("Rex");
        rex.OnFight();
        rex.OnFight();
        Assert.Single(PhotonServer.rpcs, r => r.method == "SendFight");
        Assert.True(rex.noFightBtn.activeSelf && !rex.fBtn.activeSelf && !rex.fCBtn.activeSelf);
        Assert.True(own.fCBtn.activeSelf && !own.fBtn.activeSelf);
        Assert.Equal("btn_friend_red", scene.friendList.listBtnSprite.spriteName);

        // Rex answers with the call button on this player's entry in his list: the RPC reaches this player's own entry.
        own.photonView.RPC("CallOnFight", PhotonNetwork.player, "Rex");
        Assert.Equal("Rex", Pref("FightRoomName"));
        Assert.True(ObscuredPrefs.GetBool("IsMain_Fight"));
        Assert.Equal(51, ObscuredPrefs.GetInt("MapSelectIndex0"));
        Assert.False(scene.friendList.listObj.activeSelf);
        Host.Run(1.1f);
        Assert.Equal("FightScene", Application.loadedLevelName);
    }
}
