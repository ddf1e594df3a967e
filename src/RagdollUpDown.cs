/*
 * Component whose Start and Update methods are both empty.
 */
using UnityEngine;

public class RagdollUpDown : MonoBehaviour
{

	void Start ()
	{

	}

	void Update ()
	{

	}
}
