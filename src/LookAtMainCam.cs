/*
 * Turns this object every frame to face the main camera found at Start.
 */
using UnityEngine;

public class LookAtMainCam : MonoBehaviour 
{
	private Transform camTr;

	void Start()
	{
		camTr = Camera.main.transform;
	}

	void Update()
	{
		transform.LookAt(camTr);
	}
}
