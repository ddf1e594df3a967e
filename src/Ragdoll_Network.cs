using UnityEngine;

public class Ragdoll_Network : Photon.MonoBehaviour
{
	public int weight = 10;
	Transform dragTr;
	int dragVid = -1;

	void Update()
	{
		if (dragVid < 0)
			return;
		if (dragTr)
			transform.position = dragTr.position - dragTr.forward;
		else
			UnDragged(dragVid);
	}

	[PunRPC]
	void RagdollDestroy()
	{
		if (PhotonNetwork.isMasterClient)
			PhotonNetwork.Destroy(gameObject);
	}

	[PunRPC]
	void OnDragged(int viewId)
	{
		dragVid = viewId;
		dragTr = PhotonView.Find(viewId).transform;
		gameObject.tag = "UnRagdoll";
	}

	[PunRPC]
	void UnDragged(int viewId)
	{
		if (dragVid != viewId)
			return;
		dragVid = -1;
		dragTr = null;
		gameObject.tag = "Ragdoll";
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
