using UnityEngine;

public class Ragdoll_Network : Photon.MonoBehaviour
{
	public int weight = 10;
	Transform dragTr;
	int dragVid = -1;

	void Update()
	{
		if (dragTr)
			transform.position = dragTr.position - dragTr.forward;
	}

	[PunRPC]
	void RagdollDestroy()
	{
		PhotonNetwork.Destroy(gameObject);
	}

	[PunRPC]
	void OnDragged(int viewId)
	{
		dragVid = viewId;
		dragTr = PhotonView.Find(viewId).transform;
	}

	[PunRPC]
	void UnDragged(int viewId)
	{
		if (dragVid != viewId)
			return;
		dragVid = -1;
		dragTr = null;
	}

	[PunRPC]
	void OnEatDragged(int monsterViewId)
	{
		GameObject monster = PhotonView.Find(monsterViewId).gameObject;
		monster.SendMessage("SetRagdollObj", photonView.viewID, SendMessageOptions.DontRequireReceiver);
		HingeJoint hj = monster.GetComponentInChildren<HingeJoint>();
		if (hj)
			hj.connectedBody = GetComponentInChildren<Rigidbody>();
	}
}
