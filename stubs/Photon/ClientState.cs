// Stand-in for PUN's ClientState: the detailed state PhotonNetwork.connectionStateDetailed reports.
public enum ClientState
{
    PeerCreated,
    ConnectingToMasterserver,
    ConnectedToMaster,
    JoinedLobby,
    Joining,
    Joined,
    Disconnected
}
