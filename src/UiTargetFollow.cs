using UnityEngine;

public class UiTargetFollow : MonoBehaviour
{
	public Transform targetUi;

	void LateUpdate()
	{
		if (targetUi)
			targetUi.position = transform.position;
	}
}
