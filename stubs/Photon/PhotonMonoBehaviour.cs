// Stand-in for PUN's Photon.MonoBehaviour: a MonoBehaviour with the photonView of its GameObject.
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}
