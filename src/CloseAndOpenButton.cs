/*
 * A click deactivates every closeObjs entry and then activates every openObjs entry, so an object
 * listed in both ends up active.
 */
using UnityEngine;

public class CloseAndOpenButton : MonoBehaviour 
{
	public GameObject[] closeObjs;
	public GameObject[] openObjs;

	public void OnClick()
	{
		for(int i = 0; i < closeObjs.Length; i++)
		{
			closeObjs[i].SetActive(false);
		}

		for(int j = 0; j < openObjs.Length; j++)
		{
			openObjs[j].SetActive(true);
		}
	}
}
