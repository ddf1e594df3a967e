// Stand-in for PUN's PhotonTargets: who an RPC is meant for (PhotonView.RPC runs it here only where this client is one of them).
public enum PhotonTargets
{
    All,
    Others,
    MasterClient,
    AllBuffered,
    OthersBuffered
}
