/*
 * Tells the parent of any collider tagged MY whether it is inside this trigger, sending
 * SetHopeTree true on enter and false on exit.
 */
using UnityEngine;

public class HopeTree : MonoBehaviour 
{
	void OnTriggerEnter(Collider coll)
	{
		if(coll.CompareTag("MY"))
		{
			coll.transform.parent.SendMessage("SetHopeTree", true, SendMessageOptions.DontRequireReceiver); // 희망나무에 들어간 것을 알림
		}
	}

	void OnTriggerExit(Collider coll)
	{
		if(coll.CompareTag("MY"))
		{
			coll.transform.parent.SendMessage("SetHopeTree", false, SendMessageOptions.DontRequireReceiver);// 희망나무에를 떠난 것을 알림
		}
	}
}
