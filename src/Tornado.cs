/*
 * Trigger volume with two modes: with isRagdoll set it flings entering Ragdoll-tagged rigidbodies
 * up and backward, otherwise it sends DownDie to the parent of entering MY-tagged colliders.
 */
using UnityEngine;

public class Tornado : MonoBehaviour
{


    public bool isRagdoll;

    void OnTriggerEnter(Collider coll)
    {
        if (isRagdoll)
        {
            if (coll.CompareTag("Ragdoll"))
            {
                coll.GetComponent<Rigidbody>().AddForce(Vector3.up * 10000.0f + coll.transform.forward * -5000.0f);
            }
        }
        else
        {
            if (coll.CompareTag("MY"))
            {
                coll.transform.parent.SendMessage("DownDie", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
