// Stand-in for PUN's GameObject extension GetPhotonView.
using UnityEngine;

public static class GameObjectExtensions
{
    public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}
