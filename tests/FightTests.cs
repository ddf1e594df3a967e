/*
 * Checks the one-on-one fight flow over the fake Photon server: which start point each side spawns
 * at, and how the PvPWin RPC reaches the winner when a player dies. The first half joins as the
 * room's main player, and the second half resets the host and joins a room a rival already holds.
 * Win counts are read from the PvPWin0 pref.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class FightTests : GameTest
{
    // The fight scene: the map's managers and HUD without the map's matchmaking, the fight manager and the two start points.
    static MapScene Fight(bool main)
    {
        // The room name and the main flag are read from prefs, so both are set before the scene is
        // built.
        ObscuredPrefs.SetString("FightRoomName", "Duel");
        ObscuredPrefs.SetBool("IsMain_Fight", main);
        MapScene scene = MapScene.Build(7);
        Object.DestroyImmediate(scene.connect);
        Add<FightManager>("FightManager");
        FightRespawn start = Add<FightRespawn>("MainStart");
        // The isF start is the main player's start, at x = -50; the other player starts at x = 50.
        start.isF = true;
        start.transform.position = new Vector3(-50, 0, 0);
        Add<FightRespawn>("OtherStart").transform.position = new Vector3(50, 0, 0);
        // The room is joined only after both start points exist, so the spawned player can be
        // placed on one of them.
        scene.JoinRoom();
        return scene;
    }

    [Fact]
    public void BothPlayersMeetInTheFightRoomAtTheirOwnStartsAndTheLoserTellsTheWinner()
    {
        MapScene scene = Fight(true);
        Assert.Equal("Duel", PhotonNetwork.room.name);
        Assert.Equal("FightMap", PhotonNetwork.room.gameVersion);
        Assert.Equal(-50, scene.player.transform.position.x);

        Host.Reset();
        // The Duel room already holds a player called rival, so this client joins as the second,
        // non-main player.
        PhotonServer.AddRoom("Duel", "FightMap", 2, null, 0, "rival");
        VictoryPopup popup = BattleTests.Popups();
        scene = Fight(false);
        Assert.Equal(2, PhotonNetwork.room.playerCount);
        Assert.Equal(50, scene.player.transform.position.x);
        // The rival's client, on its player's death, tells this player's client of the win.
        PhotonView mine = scene.player.GetPhotonView();
        mine.RPC("PvPWin", PhotonNetwork.player);
        Assert.Equal(1, ObscuredPrefs.GetInt("PvPWin0"));
        Assert.True(popup.winSprite.activeSelf);

        // This player's death tells the rival's client.
        PhotonView rival = MapScene.Remote(7, new Vector3(-50, 0, 0), "rival").GetPhotonView();
        // Two 500-damage hits from the rival's view are more than 100 HP, so the player dies.
        scene.player.GetComponent<PlayerStat>().curHP = 100;
        Host.Run(3f);
        for (int i = 0; i < 2; i++) mine.RPC("OnAttackDam", PhotonTargets.All, 500f, rival.viewID);
        Host.Frame();
        // A destroyed Unity object compares as false.
        Assert.False(scene.player);
        PhotonRpc win = PhotonServer.rpcs.Last(r => r.method == "PvPWin");
        Assert.Same(rival, win.view);
        Assert.Same(rival.owner, win.target);
        // The last PvPWin is sent through the rival's view to the rival's owner, and this client's
        // own win count stays at 1.
        Assert.Equal(1, ObscuredPrefs.GetInt("PvPWin0"));
    }
}
