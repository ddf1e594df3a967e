/*
 * Empty marker component; Dismember finds skeleton bones by locating these.
 */
using UnityEngine;

public class MemberBone : MonoBehaviour {
	

}
