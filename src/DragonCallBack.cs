/*
 * Hides the assigned effect object in Awake, then OnEffect and OffEffect show and hide it on
 * request.
 */
using UnityEngine;

public class DragonCallBack : MonoBehaviour {

	public GameObject effect;
	// Use this for initialization
	void Awake () {
		effect.SetActive (false);
	}

	public void OnEffect(){
		effect.SetActive (true);
	}
	public void OffEffect(){
		effect.SetActive (false);
	}
}
