// Stand-in for PUN's PhotonPlayer: the local player or a remote one, with its actor number (ID) in its room.
public class PhotonPlayer
{
    internal Room room;

    public PhotonPlayer(int actorID, string name)
    {
        ID = actorID;
        this.name = name;
    }

    public int ID { get; internal set; }
    public string userId { get; set; }
    public string name { get; set; }
    public bool isMasterClient { get { return room != null && room.master == this; } }

    public override string ToString() { return "#" + ID + " '" + name + "'"; }
}
