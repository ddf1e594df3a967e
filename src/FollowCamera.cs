using UnityEngine;

public class FollowCamera : MonoBehaviour
{
	public Transform target;
	public Vector2 distance = new Vector2(15, 20);
	public float targetOffsetY = 2;

	void Set_Camera_Target(Transform tr)
	{
		target = tr;
	}

	void Set_Distance(Vector2 dist)
	{
		distance = dist;
	}

	void SetTargetOffsetY(float offsetY)
	{
		targetOffsetY = offsetY;
	}

	void LateUpdate()
	{
		if (!target)
			return;
		Vector3 lookPos = target.position + Vector3.up * targetOffsetY;
		transform.position = lookPos + new Vector3(0, distance.y, -distance.x);
		transform.LookAt(lookPos);
	}
}
