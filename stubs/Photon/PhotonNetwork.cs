// Stand-in for PUN's PhotonNetwork: one client against the in-process server in PhotonServer; answers come a frame later, as callbacks to every active MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PhotonNetwork
{
    static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();
    static readonly List<GameObject> instantiated = new List<GameObject>();
    static int generation;
    static int lastViewID;
    static int lastSceneViewID;
    static ClientState state;
    static string gameVersion;
    static Room current;

    public static bool autoJoinLobby = true;
    public static AuthenticationValues AuthValues;
    public static List<FriendInfo> Friends { get; private set; }
    public static PhotonPlayer player { get; private set; }

    static PhotonNetwork()
    {
        Clear();
        Host.BeforeFrame += Frame;
        Host.Resetting += PhotonServer.Reset;
    }

    /// <summary>Runs the static constructor, so that Host.Frame and Host.Reset reach the stand-in.</summary>
    internal static void Hook() { }

    internal static void Clear()
    {
        pending.Clear();
        instantiated.Clear();
        generation++;
        lastViewID = 0;
        lastSceneViewID = 0;
        state = ClientState.PeerCreated;
        gameVersion = null;
        current = null;
        autoJoinLobby = true;
        AuthValues = null;
        Friends = null;
        player = new PhotonPlayer(-1, "");
    }

    public static string playerName { get { return player.name; } set { player.name = value; } }
    public static Room room { get { return current; } }
    public static PhotonPlayer masterClient { get { return current == null ? null : current.master; } }
    public static bool isMasterClient { get { return current != null && current.master == player; } }
    public static ClientState connectionStateDetailed { get { return state; } }
    public static bool connected { get { return state != ClientState.PeerCreated && state != ClientState.Disconnected && state != ClientState.ConnectingToMasterserver; } }

    public static ConnectionState connectionState
    {
        get
        {
            if (state == ClientState.PeerCreated || state == ClientState.Disconnected) return ConnectionState.Disconnected;
            return state == ClientState.ConnectingToMasterserver ? ConnectionState.Connecting : ConnectionState.Connected;
        }
    }

    public static int countOfPlayersInRooms { get { return connected ? PhotonServer.RoomsOf(gameVersion).Sum(r => r.playerCount) : 0; } }
    /// <summary>
    /// Outside rooms only the local client is counted here, while PUN's figure comes from the
    /// server and includes every client connected to the master.
    /// </summary>
    public static int countOfPlayers { get { return connected ? countOfPlayersInRooms + (current == null ? 1 : 0) : 0; } }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (state != ClientState.PeerCreated && state != ClientState.Disconnected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
            return false;
        }
        PhotonNetwork.gameVersion = gameVersion;
        state = ClientState.ConnectingToMasterserver;
        Later(() =>
        {
            if (!PhotonServer.reachable)
            {
                state = ClientState.PeerCreated;
                Send("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
                return;
            }
            if (AuthValues != null && !string.IsNullOrEmpty(AuthValues.UserId)) player.userId = AuthValues.UserId;
            if (!autoJoinLobby)
            {
                state = ClientState.ConnectedToMaster;
                Send("OnConnectedToMaster");
                return;
            }
            state = ClientState.JoinedLobby;
            Send("OnJoinedLobby");
            if (state == ClientState.JoinedLobby) Send("OnReceivedRoomListUpdate");
        });
        return true;
    }

    public static void Disconnect()
    {
        if (state == ClientState.PeerCreated || state == ClientState.Disconnected) return;
        generation++;
        Leave();
        state = ClientState.Disconnected;
        Later(() => Send("OnDisconnectedFromPhoton"));
    }

    public static RoomInfo[] GetRoomList()
    {
        if (state != ClientState.JoinedLobby) return new RoomInfo[0];
        return PhotonServer.RoomsOf(gameVersion).Where(r => r.visible && r.open).Select(r => r.Listing()).ToArray();
    }

    public static bool JoinRoom(string roomName)
    {
        if (!OnMaster("JoinRoom")) return false;
        ClientState back = state;
        state = ClientState.Joining;
        Later(() =>
        {
            Room r = roomName == null ? null : PhotonServer.FindRoom(gameVersion, roomName);
            short code = r == null ? (short)32758 : !r.open ? (short)32764 : r.maxPlayers > 0 && r.playerCount >= r.maxPlayers ? (short)32765 : (short)0;
            if (code != 0)
            {
                state = back;
                string message = code == 32758 ? "Game does not exist" : code == 32764 ? "Game closed" : "Game full";
                Send("OnPhotonJoinRoomFailed", new object[] { code, message });
                return;
            }
            Enter(r);
            Send("OnJoinedRoom");
        });
        return true;
    }

    public static bool CreateRoom(string roomName) { return CreateRoom(roomName, null, null); }

    /// <summary>
    /// The typedLobby argument and RoomOptions.PublishUserId are not used here, so every room goes
    /// in one list.
    /// </summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!OnMaster("CreateRoom")) return false;
        ClientState back = state;
        state = ClientState.Joining;
        RoomOptions options = roomOptions ?? new RoomOptions();
        Later(() =>
        {
            string name = roomName ?? Guid.NewGuid().ToString();
            if (PhotonServer.FindRoom(gameVersion, name) != null)
            {
                state = back;
                Send("OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the specified id already exist." });
                return;
            }
            var r = new Room(name, gameVersion, options.MaxPlayers, options.CustomRoomProperties) { visible = options.IsVisible, open = options.IsOpen };
            r.lobbyKeys = options.CustomRoomPropertiesForLobby;
            PhotonServer.rooms.Add(r);
            Enter(r);
            Send("OnCreatedRoom");
            Send("OnJoinedRoom");
        });
        return true;
    }

    public static bool FindFriends(string[] friendsToFind)
    {
        if (!OnMaster("FindFriends") || friendsToFind == null) return false;
        string[] ids = friendsToFind.ToArray();
        Later(() =>
        {
            Friends = ids.Select(Friend).ToList();
            Send("OnUpdatedFriendList");
        });
        return true;
    }

    /// <summary>
    /// The group and data arguments are ignored here; in PUN the data reaches the new object's
    /// PhotonView as its instantiation data.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group) { return Spawn(prefabName, position, rotation, false); }
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data) { return Spawn(prefabName, position, rotation, false); }
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data) { return Spawn(prefabName, position, rotation, true); }

    /// <summary>
    /// Destroys the object only in this process, while PUN also removes it for the other clients in
    /// the room.
    /// </summary>
    public static void Destroy(GameObject targetGo) { if (targetGo) UnityEngine.Object.Destroy(targetGo); }
    public static void Destroy(PhotonView targetView) { if (targetView) UnityEngine.Object.Destroy(targetView.gameObject); }

    // The rest is the stand-in's own.

    static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, bool scene)
    {
        if (current == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
            return null;
        }
        var prefab = (GameObject)Resources.Load(prefabName);
        PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
        var saved = views.Select(v => new KeyValuePair<int, int>(v.viewID, v.ownerId)).ToArray();
        foreach (PhotonView v in views)
        {
            v.viewID = scene ? NextSceneViewID() : player.ID * 1000 + (lastViewID = lastViewID % 999 + 1);
            v.ownerId = scene ? 0 : player.ID;
        }
        var go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
        for (int i = 0; i < views.Length; i++)
        {
            views[i].viewID = saved[i].Key;
            views[i].ownerId = saved[i].Value;
        }
        instantiated.Add(go);
        return go;
    }

    internal static int NextSceneViewID() { return lastSceneViewID = lastSceneViewID % 999 + 1; }

    internal static PhotonPlayer Player(int id)
    {
        if (id == 0 || current == null) return null;
        return current.players.FirstOrDefault(p => p.ID == id);
    }

    /// <summary>Puts the local player in the room at once, as the host or a finished join does.</summary>
    internal static void Enter(Room r, string version)
    {
        if (state == ClientState.PeerCreated || state == ClientState.Disconnected)
        {
            gameVersion = version;
            if (AuthValues != null && !string.IsNullOrEmpty(AuthValues.UserId)) player.userId = AuthValues.UserId;
        }
        generation++;
        Leave();
        Enter(r);
    }

    static void Enter(Room r)
    {
        r.Add(player);
        current = r;
        state = ClientState.Joined;
    }

    static void Leave()
    {
        if (current == null) return;
        current.players.Remove(player);
        if (current.players.Count == 0) PhotonServer.rooms.Remove(current);
        current = null;
        player.room = null;
        player.ID = -1;
        foreach (GameObject go in instantiated) if (go) UnityEngine.Object.Destroy(go);
        instantiated.Clear();
    }

    static bool OnMaster(string operation)
    {
        if (state == ClientState.ConnectedToMaster || state == ClientState.JoinedLobby) return true;
        Debug.LogError(operation + " failed. Client is not on the master server (state: " + state + ").");
        return false;
    }

    static FriendInfo Friend(string userId)
    {
        Room r = PhotonServer.RoomsOf(gameVersion).FirstOrDefault(x => x.players.Any(p => p.userId == userId));
        bool online = r != null || userId == player.userId && connected;
        return new FriendInfo { Name = userId, IsOnline = online, IsInRoom = r != null, Room = r == null ? "" : r.name };
    }

    static void Later(Action action) { pending.Add(new KeyValuePair<int, Action>(generation, action)); }

    static void Send(string method) { Send(method, null, false); }
    static void Send(string method, object value) { Send(method, value, true); }

    static void Send(string method, object value, bool withValue)
    {
        foreach (GameObject go in World.Active()) go.Deliver(method, value, withValue, SendMessageOptions.DontRequireReceiver);
    }

    static void Frame()
    {
        var due = pending.ToList();
        pending.Clear();
        foreach (var op in due) if (op.Key == generation) op.Value();
        if (current == null) return;
        // Runs every frame rather than at PUN's serialization send rate, and what each owned view
        // writes is discarded instead of sent.
        foreach (GameObject go in World.Active())
            foreach (PhotonView v in go.GetComponents<PhotonView>())
                if (v && v.isMine && v.enabled) v.Serialize(new PhotonStream(true));
    }
}
