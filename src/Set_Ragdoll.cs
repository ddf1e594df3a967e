/*
 * Start runs once and copies the inspector's mass, drag and angular settings onto every Rigidbody
 * under this object. It then gives every CharacterJoint under it projection and twist and swing
 * limits of plus or minus 70.
 */
using UnityEngine;

public class Set_Ragdoll : MonoBehaviour
{
    public float drag;
    public bool isDragInfinity = false;
    public float mass = 1;
    public float angularDrag = 0.05f;
    public float maxAngularVelocity = 0.1f;

    void Start()
    {
        Set_Rigidbody();
    }

   void Set_Rigidbody()
    {
        foreach (Rigidbody r in GetComponentsInChildren<Rigidbody>())
        {
        	r.mass = mass;
        	// When isDragInfinity is set, the drag field is ignored and every body gets infinite
        	// drag.
        	if(!isDragInfinity)
       			r.drag = drag;
       		else r.drag = Mathf.Infinity;
			r.angularDrag = angularDrag;
	    	r.maxAngularVelocity = maxAngularVelocity;
        }
	
		// One struct is shared by the high twist and both swing limits, so all three are 70.
		SoftJointLimit jMax = new SoftJointLimit () {
			limit = 70
		};
		SoftJointLimit jMin = new SoftJointLimit () {
			limit = -70
		};
       	foreach (CharacterJoint cj in GetComponentsInChildren<CharacterJoint>())
        {
        	cj.enableProjection = true;
        	cj.lowTwistLimit = jMin;
        	cj.highTwistLimit = jMax;
        	cj.swing1Limit = jMax;
        	cj.swing2Limit = jMax;
        }
    }
}
