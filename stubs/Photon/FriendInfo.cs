// Stand-in for PUN's FriendInfo: one answer of FindFriends, found by user id over the rooms of the same game version.
public class FriendInfo
{
    public string Name { get; internal set; }
    public string UserId { get { return Name; } }
    public bool IsOnline { get; internal set; }
    public bool IsInRoom { get; internal set; }
    public string Room { get; internal set; }

    public override string ToString() { return Name + (IsInRoom ? " in " + Room : IsOnline ? " online" : " offline"); }
}
