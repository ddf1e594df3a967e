/*
 * A collider tagged MY entering the trigger spawns an effect two units below it. Its parent is
 * then sent DownDie.
 */
using UnityEngine;

public class SkyDieZone : MonoBehaviour {
	void OnTriggerEnter(Collider coll){
		if(coll.CompareTag("MY")){
			Instantiate(Resources.Load("Effect/"+"SkyDieEffect"),  coll.transform.position+Vector3.down*2,
				Quaternion.identity);
			coll.transform.parent.SendMessage("DownDie", SendMessageOptions.DontRequireReceiver);
		}
	}
}
