/*
 * Networked name-and-grade tag for a player's baby, parented under the HUD panel. The owner fills
 * it through the Init RPC and streams its sprite, text and target view ID. Remote copies receive
 * these values and poll until the ID arrives. They then give their transform to the target's
 * UiTargetFollow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetNmaUi : Photon.MonoBehaviour 
{
	public GameObject imagesObj;
	public UILabel label;
	public UISprite gradeSprite;

	public int targetId;

	void Start () 
	{
		// Needs an object named HudPanel in the scene. Position and scale are reset after
		// reparenting, so the tag sits at the panel origin at unit size.
		transform.parent = GameObject.Find("HudPanel").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;

		if(!photonView.isMine)
			StartCoroutine(DelayStart());
	}

	/// <summary>
	/// Checks ten times a second. targetId stays 0 until Init or a received stream sets it, and 0
	/// means there is no target yet.
	/// </summary>
	IEnumerator DelayStart()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.1f);

			if (targetId != 0)
			{
				GameObject targetObject = PhotonView.Find(targetId).gameObject;
				targetObject.GetComponent<UiTargetFollow>().targetUi = transform;
				gradeSprite.alpha = 1f;
				break;
			}
		}
	}
	/// <summary>
	/// The reads must follow the write order exactly: sprite name, then label text, then target ID.
	/// </summary>
	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info) 
	{
		if (stream.isWriting)
		{
			stream.SendNext(gradeSprite.spriteName);
			stream.SendNext(label.text);
			stream.SendNext(targetId);
		}

		else
		{
			gradeSprite.spriteName = (string)stream.ReceiveNext();
			label.text = (string)stream.ReceiveNext();
			targetId = (int)stream.ReceiveNext();
		}
	}

	[PunRPC]
	public void SetImageView(bool isOn)
	{
		imagesObj.SetActive(isOn);
	}

	[PunRPC]
	public void Init(string playerName, int level, int viewID)
	{
		targetId = viewID;
		label.text = playerName + "'s Baby";
		gradeSprite.spriteName = "class_ui_" + level;
		gradeSprite.alpha = 1f;
	}
}
