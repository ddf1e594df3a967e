// Stand-in for PUN's PhotonTargets: who an RPC is meant for (in-process, it runs on the one copy whatever the target).
public enum PhotonTargets
{
    All,
    Others,
    MasterClient,
    AllBuffered,
    OthersBuffered
}
