/*
 * Checks the love map. The shared spot counts both players as in only while each is close enough,
 * and each player's stat object writes its level, animal code and name to a Photon stream and
 * reads them back from a remote one. Also checks that the heart effect moves toward its goal and
 * starts over.
 */
using UnityEngine;
using Xunit;

public class LoveMapTests : GameTest
{
    [Fact]
    public void BothPlayersNearTheSpotAreInAndTheirStatsCrossByTheStream()
    {
        SaveSlot(1, "Romeo", 5, 12);
        Add<GameManager>("GameManager");
        Add<LoveManager>("LoveManager");
        Add<LovePlayerInCheck>("Spot");
        Resources.Prefab("LovePlayer", typeof(PhotonView), typeof(LoveStatObject)).tag = "Player";
        PhotonServer.EnterRoom("Romeo", "LoveMap");
        // Me at x 5 and her at z -7 are both close enough; moving her to z -9 takes the pair out.
        GameObject me = PhotonNetwork.Instantiate("LovePlayer", new Vector3(5, 0, 0), Quaternion.identity, 0);
        GameObject her = PhotonNetwork.Instantiate("LovePlayer", new Vector3(0, 0, -7), Quaternion.identity, 0);
        her.GetPhotonView().ownerId = PhotonServer.AddRemotePlayer("Juliet").ID;
        Host.Run(0.3f);
        Assert.True(LoveManager.instance.isInPlayer);
        her.transform.position = new Vector3(0, 0, -9);
        Host.Run(0.3f);
        Assert.False(LoveManager.instance.isInPlayer);

        // A writing stream receives level 12, code 5 and name in that order. A reading stream
        // carrying 30, 8 and "Juliet" fills the remote player's fields in the same order.
        var sent = new PhotonStream(true);
        PhotonServer.Serialize(me.GetPhotonView(), sent);
        Assert.Equal(new object[] { 12, 5, "Romeo" }, sent.ToArray());
        PhotonServer.Serialize(her.GetPhotonView(), new PhotonStream(false, 30, 8, "Juliet"));
        var stat = her.GetComponent<LoveStatObject>();
        Assert.Equal("30 8 Juliet", stat.level + " " + stat.code + " " + stat.playerName);
    }

    [Fact]
    public void HeartsFlyTowardTheGoalAndStartOverWithin100()
    {
        var fx = Add<LoveEffectMove>("Hearts");
        fx.goalPoint = Obj("Goal").transform;
        fx.goalPoint.position = new Vector3(0, 200, 0);
        fx.effectTr = Obj("Heart", fx.transform).transform;
        // One frame moves the heart to y 0.6. Placed at 150, within 100 of the goal at 200, it
        // starts over and again reaches 0.6 after a frame.
        Host.Frame();
        Assert.Equal(0.6f, fx.effectTr.position.y, 3);
        fx.effectTr.position = new Vector3(0, 150, 0);
        Host.Frame();
        Assert.Equal(0.6f, fx.effectTr.position.y, 3);
    }
}
