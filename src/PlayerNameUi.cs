/*
 * Networked name plate, reparented under HudPanel and parked off-screen at start. The owner
 * streams the grade sprite, name, target view id, HP fill and zombie flag; remote copies receive
 * them. A remote copy polls every 0.1 s until a target id arrives, then registers itself with the
 * target's UiTargetFollow and colours its HP bar by the target's tag.
 */
using UnityEngine;
using System.Collections;

public class PlayerNameUi : Photon.MonoBehaviour
{
	public GameObject imagesObj;
	public UILabel label;
	public UISprite gradeSprite;
	public UISprite kingSprite;
	public UISprite hpSprite;
	public UISprite hpBackSprite;
	public int targetId;
	public bool isZombie = false;
	public bool isMonster = false;
	
	void Start()
	{
		transform.parent = GameObject.Find("HudPanel").transform;
		transform.localScale = Vector3.one;
		transform.position = new Vector3(0f,-1000f,0f);
		hpSprite.color = Color.green;
	
		if(!photonView.isMine)
		{
			StartCoroutine(DelayStart());
		}
		else
		{
			isZombie = TagManager.instans.isZombiePlayer;
		}
	}

	IEnumerator DelayStart()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.1f);
			
			// A targetId of 0 means no view id has arrived yet through Init or serialization.
			if(targetId != 0)
			{
				GameObject targetObject = PhotonView.Find(targetId).gameObject;
				
				targetObject.GetComponent<UiTargetFollow>().targetUi = transform;
				
				// Targets tagged TE get a light blue bar; any other tag gets red.
				if(targetObject.GetComponentInChildren<TagChange>().gameObject.tag == "TE")
				{
					hpSprite.color = new Color(100f/255f,185f/255f,1);
				}
				else
				{
					hpSprite.color = Color.red;
				}

				gradeSprite.alpha = 1;
				hpSprite.alpha = 1;
				hpBackSprite.alpha = 1;

				break;
			}
		}
	}

	void OnPhotonSerializeView(PhotonStream stream , PhotonMessageInfo info)
	{
		if(stream.isWriting)
		{
			// The send order must match the receive order below, value for value.
			stream.SendNext(gradeSprite.spriteName);
			stream.SendNext(label.text);
			stream.SendNext(targetId);
			stream.SendNext(hpSprite.fillAmount);
			stream.SendNext(isZombie);
		}else
		{
			gradeSprite.spriteName = (string)stream.ReceiveNext();
			label.text = (string)stream.ReceiveNext();
			targetId = (int)stream.ReceiveNext();
			hpSprite.fillAmount = (float)stream.ReceiveNext();
			isZombie = (bool)stream.ReceiveNext();
			

			// Non-zombie local players see zombie plates without grade or name; this is reapplied
			// after every update because the received values overwrite it.
			if(!TagManager.instans.isZombiePlayer && isZombie)
			{	
				gradeSprite.alpha = 0;
				gradeSprite.spriteName = "class_ui_";
				label.text = string.Empty;
			}
		}
	}

	[PunRPC]
	public void SetImageView(bool isOn)
	{
		imagesObj.SetActive(isOn);
	}

	[PunRPC]
	public void Init(string playerName,int sex,int level,int viewID)
	{
		targetId = viewID;
		string sexString;
		
		if(sex == 0)
		{
			sexString = "[b][00bfff]♂[/b][-]";
		}
		else if(sex == 1)
		{
			sexString = "[b][ff69b4]♀[/b][-]";
		}
		else
		{
			sexString = " ";
		}

		// Sex 5 hides the name and inserts a fixed prefix before the level: level 3 gives
		// class_ui_111113 instead of class_ui_3, and the alphas are left as they are.
		if(sex == 5)
		{
			gradeSprite.spriteName = "class_ui_11111" + level;
			label.text = string.Empty;
		}
		else
		{
			label.text = sexString + playerName;
			gradeSprite.spriteName = "class_ui_" + level;

			gradeSprite.alpha = 1;
			hpSprite.alpha = 1;
			hpBackSprite.alpha = 1;
		}
	}

	[PunRPC]
	void SetKingSprite(bool isOn)
	{
		if(isOn)
			kingSprite.alpha = 1;
		else
			kingSprite.alpha = 0;
	}

	public void SetHpFill(float fill)
	{
		hpSprite.fillAmount = fill;
	}
}
