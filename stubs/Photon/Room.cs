// Stand-in for PUN's Room: a room on the in-process server (PhotonNetwork.room is the one the local player is in).
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

public class Room : RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal string[] lobbyKeys;
    internal int nextActor = 1;

    internal Room(string name, string gameVersion, int maxPlayers, Hashtable customProperties) : base(name, maxPlayers, Copy(customProperties))
    {
        this.gameVersion = gameVersion;
    }

    /// <summary>The app version the room belongs to (the stand-in's own, for the host).</summary>
    public string gameVersion { get; private set; }

    public override int playerCount { get { return players.Count; } }

    internal PhotonPlayer master { get { return players.OrderBy(p => p.ID).FirstOrDefault(); } }

    /// <summary>
    /// The change lands at once, expectedValues and webForward are ignored, and no
    /// OnPhotonCustomRoomPropertiesChanged callback follows; PUN sends it to the server, which
    /// applies it only if expectedValues match.
    /// </summary>
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        if (propertiesToSet == null) return;
        foreach (var pair in propertiesToSet.ToList())
        {
            if (pair.Value == null) customProperties.Remove(pair.Key);
            else customProperties[pair.Key] = pair.Value;
        }
    }

    internal PhotonPlayer Add(PhotonPlayer player)
    {
        player.ID = nextActor++;
        player.room = this;
        players.Add(player);
        return player;
    }

    internal RoomInfo Listing()
    {
        var shown = new Hashtable();
        foreach (string key in lobbyKeys ?? new string[0])
            if (customProperties.ContainsKey(key)) shown[key] = customProperties[key];
        return new RoomInfo(name, maxPlayers, shown) { playerCount = playerCount, open = open, visible = visible };
    }

    static Hashtable Copy(Hashtable from)
    {
        var copy = new Hashtable();
        if (from != null) foreach (var pair in from) copy[pair.Key] = pair.Value;
        return copy;
    }
}
