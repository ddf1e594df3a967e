using UnityEngine;

// 플레이어 제어를 잡지만 로컬 오브젝트이므로 플레이어의 위치를 동기화 할 필요가 없다.
public class JumpZone : MonoBehaviour 
{
	public float JumpHight = 15.0f;
	
	void  OnTriggerEnter(Collider coll)
	{ 
		if(coll.CompareTag("Player") || coll.CompareTag("ZombiePlayer"))
		{
			// Assumes every player-tagged collider carries a ThirdPersonController.
			coll.GetComponent<ThirdPersonController>().OnJump(JumpHight);
		}
	}
}
