// Stand-in for PUN's ConnectionState: the coarse state PhotonNetwork.connectionState reports.
public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication
}
