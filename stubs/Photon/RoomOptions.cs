// Stand-in for PUN's RoomOptions: how CreateRoom sets up a new room.
using ExitGames.Client.Photon;

public class RoomOptions
{
    public byte MaxPlayers;
    public bool IsVisible = true;
    public bool IsOpen = true;
    public bool PublishUserId;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby;
}
