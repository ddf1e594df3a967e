/*
 * Sends DownDie to entering Player or ZombiePlayer colliders; a missing receiver is ignored.
 */
using UnityEngine;

public class DieZone : MonoBehaviour 
{
	public void OnTriggerEnter(Collider coll)
	{
		if(coll.CompareTag("Player") || coll.CompareTag("ZombiePlayer"))
		{
			coll.SendMessage("DownDie", SendMessageOptions.DontRequireReceiver);
		}
	}
}
