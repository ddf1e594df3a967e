/*
 * Checks how TagChange and TagManager give player bodies a tag and a layer. The local body keeps
 * its prefab tag. Each remote copy owned by a rival gets a tag and layer from its animal code and
 * its zombie, champion-map and dead flags. TagCheck maps a code to TE or EN for each map state.
 */
using UnityEngine;
using Xunit;

public class TagTests : GameTest
{
    [Fact]
    public void PlayersAreTaggedAndLayeredBySideForEachMap()
    {
        MapScene scene = MapScene.Build(7);
        // The map 7 prefab's body is pre-tagged Player and set to champion map, and the local body
        // must keep that tag after joining.
        Transform body = ((GameObject)Resources.Load("Players/7")).transform.Find("Body");
        body.tag = "Player";
        body.GetComponent<TagChange>().isChampMap = true;
        // Gives the remote prefab a Body child with TagChange, so each spawned copy can be
        // inspected.
        Obj("Body", Resources.Prefab("Other", typeof(PhotonView)).transform).AddComponent<TagChange>();
        scene.JoinRoom();
        Assert.Equal(7, (int)scene.tags.MyAnimalCode);
        Assert.Equal("Player", scene.player.transform.Find("Body").tag);

        PhotonPlayer rival = PhotonServer.AddRemotePlayer("rival");
        // Spawns one rival-owned copy with the given flags, runs a frame so TagChange applies
        // them, and returns "tag/layer".
        string Seen(int code, bool zombie = false, bool champ = false, bool die = false)
        {
            GameObject go = PhotonNetwork.Instantiate("Other", Vector3.zero, Quaternion.identity, 0);
            go.GetPhotonView().ownerId = rival.ID;
            TagChange t = go.GetComponentInChildren<TagChange>();
            t.AnimalCode = code;
            t.isZombie = zombie;
            t.isChampMap = champ;
            t.isDieObj = die;
            Host.Frame();
            return t.tag + "/" + LayerMask.LayerToName(t.gameObject.layer);
        }
        // Code 7 matches the local player, so it counts as team; zombie teammates keep the TE tag
        // on the ZTE layer, and champion-map teammates and dead objects are left untagged.
        Assert.Equal("TE/TE", Seen(7));
        Assert.Equal("EN/EN", Seen(25));
        Assert.Equal("TE/ZTE", Seen(7, zombie: true));
        Assert.Equal("ZEN/ZEN", Seen(25, zombie: true));
        Assert.Equal("Untagged/TE", Seen(7, champ: true));
        Assert.Equal("MO/EN", Seen(25, champ: true));
        Assert.Equal("Untagged/EN", Seen(25, die: true));

        foreach (var (state, code, tag) in new[] { (MapState.Set, 8, "EN"), (MapState.Eater, 11, "TE"), (MapState.Eater, 20, "EN"),
            (MapState.ZombieExc, 25, "TE"), (MapState.ZombieExc, 99, "EN"), (MapState.AllTeam, 25, "TE"), (MapState.AllEnemy, 7, "EN") })
        {
            scene.tags.mapState = state;
            Assert.Equal(tag, scene.tags.TagCheck(code));
        }

        // Built inactive so MyAnimalCode is 50 before Awake; the shared instance then holds 50 and
        // counts as a zombie player.
        GameObject test = Inactive("TestTags", typeof(TagManager));
        test.GetComponent<TagManager>().MyAnimalCode = 50;
        test.SetActive(true);
        Assert.True(TagManager.instans.isZombiePlayer);
        Assert.Equal(50, (int)TagManager.instans.MyAnimalCode);
    }
}
