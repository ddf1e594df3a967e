using UnityEngine;

public class PlayerFindManager : MonoBehaviour
{
	public static PlayerFindManager instance;
	public int tVid = -1;
	public Transform targetTr;

	void Awake()
	{
		instance = this;
	}

	public void SetTarget(Transform target, int vid)
	{
		targetTr = target;
		tVid = vid;
		SetArrow();
	}

	public void UnTarget()
	{
		targetTr = null;
		tVid = -1;
		SetArrow();
	}

	void SetArrow()
	{
		if (DemoRPGMovement.instance && DemoRPGMovement.instance.newPlayerObject)
			DemoRPGMovement.instance.newPlayerObject.GetComponentInChildren<PlayerFindArrow>().SetArrowTarget();
	}
}
