// Stand-in for PUN's RoomInfo: a room as the lobby's room list shows it (only the properties listed for the lobby).
using ExitGames.Client.Photon;

public class RoomInfo
{
    int count;

    internal RoomInfo(string name, int maxPlayers, Hashtable customProperties)
    {
        this.name = name;
        this.maxPlayers = maxPlayers;
        this.customProperties = customProperties ?? new Hashtable();
        open = true;
        visible = true;
    }

    public string name { get; private set; }
    public virtual int playerCount { get { return count; } internal set { count = value; } }
    public int maxPlayers { get; set; }
    public bool open { get; set; }
    public bool visible { get; set; }
    public Hashtable customProperties { get; private set; }

    public override string ToString() { return name + " (" + playerCount + "/" + maxPlayers + ")"; }
}
