/*
 * Launches its rigidbody once at start with an impulse of 5 forward and 4 up.
 */
using UnityEngine;

public class PoisonParabola : MonoBehaviour
{
	Rigidbody rg;

	void Awake()
	{

	}

	void Start()
	{
		rg = GetComponent<Rigidbody>();
		rg.AddForce(transform.forward * 5f + Vector3.up * 4f, ForceMode.Impulse);
	}
}
