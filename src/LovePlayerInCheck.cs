/*
 * Every 0.2 seconds, sets LoveManager's isInPlayer to whether both of exactly two Player-tagged
 * objects are within 8 units of this object; any other count leaves the flag unchanged.
 */
using UnityEngine;
using System.Collections;

public class LovePlayerInCheck : MonoBehaviour {


	// Use this for initialization
	void Start () {
		StartCoroutine (DelayUpdate ());
	}
	
	IEnumerator DelayUpdate ()
	{
		while (true)
		{

			try{
				GameObject[] playerObjs=GameObject.FindGameObjectsWithTag ("Player");
				if(playerObjs.Length==2)
				{
					bool isOut =false;
					for(int i=0; i<2; i++)
					{
				
						if(Vector3.Distance(playerObjs[i].transform.position, transform.position)>8)
						{
					
								isOut=true;
						}
					}
					LoveManager.instance.isInPlayer=!isOut;
				}
			}catch{
				Debug.Log ("EEEE");
			}
	
			
			yield return new WaitForSeconds(0.2f);
		}
	}
}
