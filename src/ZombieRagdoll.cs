/*
 * Half a second after start, dism brings its parts down; five seconds later the owning client
 * destroys the object across the network.
 */
using UnityEngine;
using System.Collections;

public class ZombieRagdoll : Photon.MonoBehaviour {

    public Dismember dism;
	// Use this for initialization
	void Start () {
        StartCoroutine(DelayStart());
	}

    IEnumerator DelayStart()
    {
        yield return new WaitForSeconds(0.5f);
        dism.OnDownParts();
        yield return new WaitForSeconds(5);
        if (photonView.isMine)
        {
            PhotonNetwork.Destroy(gameObject);
        }
    }
}
