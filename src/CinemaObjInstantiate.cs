using UnityEngine;
using System.Collections;

// 방, 정자, 헛간이 안나오는 문제를 해결하기 위해 클라이언트에서 소환하도록 하는 스크립트
public class CinemaObjInstantiate : MonoBehaviour
{
	void Start () 
	{
		StartCoroutine(DelayDelete());
	}

	IEnumerator DelayDelete()
	{
		// The master client removes this networked object 15 seconds after start; other clients
		// never destroy it here.
		yield return new WaitForSeconds(15);
		if (PhotonNetwork.isMasterClient)
			PhotonNetwork.Destroy(gameObject);
	}

	[PunRPC]
	// 방, 정자, 헛간 소환
	void Init (string prefabName, Vector3 pos) 
	{
		Instantiate(Resources.Load(prefabName), pos, Quaternion.identity);
	}
}
