using UnityEngine;


public class LoveEffectMove : MonoBehaviour {

	public Transform goalPoint;
	public Transform effectTr;
	private float speed=0.001f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
						float dist=Vector3.Distance (effectTr.position, goalPoint.position);
						// Within 100 units of the goal, the effect jumps back to its local origin
						// and travels again.
						if( dist<= 100)
						{
								effectTr.localPosition=Vector3.zero;
						}		
						effectTr.position = Vector3.Lerp (effectTr.position, goalPoint.position, Time.deltaTime*0.15f);	

						
				}
}
