/*
 * Each SetChange call flips isOnOff, showing Obj1 when it is true and Obj2 when it is false.
 */
using UnityEngine;

public class SwapBtn : MonoBehaviour {
	public bool isOnOff = false;
	public GameObject Obj1;
	public GameObject Obj2;

	public void SetChange()
    {
        isOnOff = !isOnOff;
		Obj1.SetActive (isOnOff);
		Obj2.SetActive (!isOnOff);
	}
}
