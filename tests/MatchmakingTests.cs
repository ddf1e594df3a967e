/*
 * Checks how the map's connect object picks a room: skipping rooms full for the player's side,
 * keeping places for zombies, trying a saved room name once, and creating a room when nothing
 * fits. Also checks how the love lobby creates or joins a partner room. AddRoom registers rooms on
 * the test server before Map saves a slot, loads Forest, adds the managers and runs two seconds,
 * which lets the connect and join finish.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

public class MatchmakingTests : GameTest
{
    /// <summary>
    /// The version every room is registered under; a joined room is expected to report it.
    /// </summary>
    const string Version = "Forest1.52";

    // The map scene as the engine loads it: GameManager, TagManager (slot saved) and the connecting object.
    static ConnectAndJoinRandom Map(int animalCode, bool zombieMap = false)
    {
        SaveSlot(2, "Rex", animalCode);
        ObscuredPrefs.SetFloat("GameVersion_", 1.5f);
        ObscuredPrefs.SetInt("Heck", 2);
        Application.LoadLevel("Forest");
        Host.Frame();
        Add<GameManager>("GameManager");
        // The TagManager stays inactive until isTest is set to false.
        GameObject tags = Inactive("TagManager", typeof(TagManager));
        tags.GetComponent<TagManager>().isTest = false;
        tags.SetActive(true);
        GameObject go = Inactive("Photon", typeof(ConnectAndJoinRandom));
        var join = go.GetComponent<ConnectAndJoinRandom>();
        // isNoZombieMap is the inverse of the zombieMap argument.
        join.isNoZombieMap = !zombieMap;
        go.SetActive(true);
        Host.Run(2);
        return join;
    }

    static void AddRoom(string name, int players, int grass, int zombie = 0)
    {
        // Every room allows 14 players and carries GrassCount, MeatCount and ZombieCount; players
        // is the number already inside.
        PhotonServer.AddRoom(name, Version, 14, new Hashtable { { "GrassCount", grass }, { "MeatCount", 0 }, { "ZombieCount", zombie } }, players);
    }

    static object Prop(string key) { return PhotonNetwork.room.customProperties[key]; }

    [Fact]
    public void MapJoinSkipsARoomFullForTheSideAndCountsThePlayerIn()
    {
        // For animal 7, "Full" with 6 players is skipped and "Open" with 3 is joined.
        AddRoom("Full", 6, 5);
        AddRoom("Open", 3, 2);
        ConnectAndJoinRandom join = Map(7);

        Assert.Equal("device-0001Rex", PhotonNetwork.player.userId);
        Assert.Equal("Open", PhotonNetwork.room.name);
        Assert.Single(Debug.log, "2"); // the join check lists the two rooms once
        Assert.DoesNotContain(Debug.log, l => l.StartsWith("Error"));
        Assert.Equal(Version, PhotonNetwork.room.gameVersion);

        // The property check counts the joined player in, raising Open's GrassCount from 2 to 3;
        // RoomInfoInSceneName stores the scene name.
        join.OnPropertyCheck();
        join.RoomInfoInSceneName("Forest");
        Assert.Equal(3, Prop("GrassCount"));
        Assert.Equal(0, Prop("MeatCount"));
        Assert.Equal("Forest", Prop("SceneName"));
    }

    [Fact]
    public void ZombieMapKeepsPlacesForZombies()
    {
        // Living players may fill a room only up to maxPlayers - maxZombie; zombies only up to maxZombie.
        AddRoom("FewZombies", 11, 0, 0);
        AddRoom("ManyZombies", 12, 0, 3);
        // Living animal code 30 ends in ManyZombies.
        Map(30, true);
        Assert.Equal("ManyZombies", PhotonNetwork.room.name);

        Host.Reset();
        AddRoom("FewZombies", 11, 0, 0);
        AddRoom("ManyZombies", 12, 0, 3);
        // Zombie code 95 joins FewZombies with tribe code 0, and the property check raises its
        // ZombieCount from 0 to 1.
        ConnectAndJoinRandom join = Map(95, true);
        Assert.Equal("FewZombies", PhotonNetwork.room.name);
        Assert.Equal(0, join.tribeCode);
        join.OnPropertyCheck();
        Assert.Equal(1, Prop("ZombieCount"));
    }

    [Fact]
    public void SavedRoomIsTriedOnceAndAnEmptyLobbyMakesARoom()
    {
        AddRoom("Full", 6, 5);
        // The saved room name is joined directly, even though the room is full for this side, and
        // the saved name is then cleared.
        ObscuredPrefs.SetString("INROOMNAME", "Full");
        Map(7);
        Assert.Equal("Full", PhotonNetwork.room.name);
        Assert.Equal(string.Empty, ObscuredPrefs.GetString("INROOMNAME"));
        Assert.DoesNotContain(Debug.log, l => l.StartsWith("Error")); // no search while that join is pending

        Host.Reset();
        AddRoom("Horde", 6, 0, 1);
        ObscuredPrefs.SetString("INROOMNAME", "Horde");
        Map(30, true);
        Assert.Equal("Horde", PhotonNetwork.room.name);
        Assert.DoesNotContain(Debug.log, l => l.StartsWith("Error"));

        // A saved room that is gone: the search runs after the failed join.
        Host.Reset();
        ObscuredPrefs.SetString("INROOMNAME", "Gone");
        // "Gone" does not exist, so after the failed join a visible room is created with 14 places
        // and all three counts at 0.
        Map(40);
        Room made = PhotonNetwork.room;
        Assert.NotNull(made);
        Assert.Equal(14, made.maxPlayers);
        Assert.True(made.visible);
        foreach (string key in new[] { "GrassCount", "MeatCount", "ZombieCount" })
            Assert.Equal(0, made.customProperties[key]);
    }

    [Fact]
    public void LoveRoomIsMadeByTheMainUserAndJoinedByTheOther()
    {
        SaveSlot(1, "Romeo", 5);
        ObscuredPrefs.SetString("LoveRoomName", "Juliet");
        // With IsMain_Love set, the lobby creates a room named after LoveRoomName, with game
        // version LoveMap.
        ObscuredPrefs.SetBool("IsMain_Love", true);
        Add<LoveLobby>("LoveLobby");
        Host.Run(0.1f);
        Assert.Equal("Juliet", PhotonNetwork.room.name);
        Assert.Equal("LoveMap", PhotonNetwork.room.gameVersion);

        Host.Reset();
        SaveSlot(1, "Romeo", 5);
        ObscuredPrefs.SetString("LoveRoomName", "Juliet");
        // Without IsMain_Love, nothing is joined until the partner's room exists, and it is then
        // joined within 0.1 seconds.
        Add<LoveLobby>("LoveLobby");
        Host.Run(0.5f);
        Assert.Null(PhotonNetwork.room);
        PhotonServer.AddRoom("Juliet", "LoveMap", 2, null, 0, "partner");
        Host.Run(0.1f);
        Assert.Equal("Juliet", PhotonNetwork.room.name);
        Assert.Equal("device-0001Romeo", PhotonNetwork.player.userId);
    }
}
