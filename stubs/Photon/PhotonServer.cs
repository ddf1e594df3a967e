// The Photon stand-in's in-process server: its rooms and remote players, and the RPCs sent, open to the host (tests).
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

public static class PhotonServer
{
    /// <summary>Every room on the server, of every game version.</summary>
    public static readonly List<Room> rooms = new List<Room>();

    /// <summary>Every RPC sent since the last reset, in order.</summary>
    public static readonly List<PhotonRpc> rpcs = new List<PhotonRpc>();

    /// <summary>False: ConnectUsingSettings fails a frame later with OnFailedToConnectToPhoton.</summary>
    public static bool reachable = true;

    static PhotonServer() { PhotonNetwork.Hook(); }

    /// <summary>Adds a room as other clients would have made it: all its properties are listed in the lobby; its players are
    /// remote players with the given user ids (and anonymous ones up to playerCount).</summary>
    public static Room AddRoom(string name, string gameVersion, int maxPlayers, Hashtable properties, int playerCount, params string[] userIds)
    {
        if (FindRoom(gameVersion, name) != null) throw new ArgumentException("Room " + name + " already exists for version " + gameVersion);
        var room = new Room(name, gameVersion, maxPlayers, properties);
        room.lobbyKeys = room.customProperties.Keys.Select(k => k.ToString()).ToArray();
        rooms.Add(room);
        userIds = userIds ?? new string[0];
        for (int i = 0; i < Math.Max(playerCount, userIds.Length); i++)
        {
            string id = i < userIds.Length ? userIds[i] : null;
            room.Add(new PhotonPlayer(0, id) { userId = id });
        }
        return room;
    }

    /// <summary>Puts the local player in a room at once, without callbacks: joins the room of that name and version, else
    /// creates it (the local player is then the master client).</summary>
    public static Room EnterRoom(string name = "Room", string gameVersion = "1", int maxPlayers = 20)
    {
        Room room = FindRoom(gameVersion, name);
        if (room == null)
        {
            room = new Room(name, gameVersion, maxPlayers, null);
            rooms.Add(room);
        }
        PhotonNetwork.Enter(room, gameVersion);
        return room;
    }

    /// <summary>Joins a remote player to the local player's room.</summary>
    public static PhotonPlayer AddRemotePlayer(string userId, string name = null)
    {
        if (PhotonNetwork.room == null) throw new InvalidOperationException("The local player is in no room.");
        return AddRemotePlayer(PhotonNetwork.room, userId, name);
    }

    public static PhotonPlayer AddRemotePlayer(Room room, string userId, string name = null)
    {
        return room.Add(new PhotonPlayer(0, name ?? userId) { userId = userId });
    }

    public static Room FindRoom(string gameVersion, string name)
    {
        return rooms.FirstOrDefault(r => r.gameVersion == gameVersion && r.name == name);
    }

    /// <summary>Calls OnPhotonSerializeView on the view's observed components with the given stream: a writing one to see what
    /// the owner sends, a reading one (new PhotonStream(false, values...)) to hand a remote copy what its owner sent.</summary>
    public static void Serialize(PhotonView view, PhotonStream stream) { view.Serialize(stream); }

    /// <summary>Clears all Photon state, server and client (Host.Reset calls it).</summary>
    public static void Reset()
    {
        rooms.Clear();
        rpcs.Clear();
        reachable = true;
        PhotonNetwork.Clear();
    }

    internal static IEnumerable<Room> RoomsOf(string gameVersion) { return rooms.Where(r => r.gameVersion == gameVersion).ToList(); }
}
