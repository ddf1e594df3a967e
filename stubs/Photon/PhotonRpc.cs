// The Photon stand-in's record of one RPC sent (PhotonServer.rpcs), for tests to check.
public class PhotonRpc
{
    public PhotonView view;
    public string method;
    public object target;
    public object[] args;

    public override string ToString() { return method + " -> " + target; }
}
