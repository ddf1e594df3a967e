/*
 * Keeps one grass object at this spot. After a random start delay, it checks about once a second,
 * and once grassObj is gone it waits 20 seconds and spawns a random prefab from instantiateObjs.
 */
using UnityEngine;
using System.Collections;

public class GrassRespawn : MonoBehaviour 
{
	public GameObject[] instantiateObjs;
	public GameObject grassObj;

	void Start () 
	{
		StartCoroutine(DelayRespwan());
	}

	void OnDestroy()
	{
		instantiateObjs = null;
	}
	
	IEnumerator DelayRespwan()
	{
		yield return new WaitForSeconds(Random.Range(0.1f, 5.9f));

		// 풀이 없으면 일풀 생산
		while(true) 
		{
			// 파괴될때까지 대기
			if(grassObj) 
			{
				yield return new WaitForSeconds(1);
			}
			else
			{
				yield return new WaitForSeconds(20);
				grassObj = Instantiate(instantiateObjs[Random.Range(0, instantiateObjs.Length)], transform.position, Quaternion.identity);
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
}
