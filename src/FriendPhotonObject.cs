/*
 * Runs one networked friend-list entry per player over Photon. Start moves the entry's row
 * (chidsObj) into FriendListPopup's grid. The local player's own row is hidden, while other
 * players' rows show add, like, baby, fight and find buttons. The owner streams its name, animal,
 * rank, sex sprite, baby flag and character view ID, and remote copies read them in the same order
 * to set their buttons. Button handlers send RPCs to the entry's owner, whose client updates its
 * per-slot preferences or moves both players into a shared love or fight scene.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class FriendPhotonObject : Photon.MonoBehaviour {
	public UILabel nameLabel;
	public UILabel animalLabel;
	public UISprite rankSprite;
	public UISprite sexSprite;

	public GameObject chidsObj;
	public GameObject btns;

	public GameObject addButton;
	public GameObject delButton;

	private int slot;
	public bool isBabyOn = false;
	public bool isMyBabyOn = false;

	public static FriendPhotonObject instance;

	/// <summary>
	/// Set from the object's tag; BabyCheck stops at once for zombie entries, and rows whose zombie
	/// state differs from the local player's are hidden.
	/// </summary>
	private bool isZombie = false;
	private int mySex;

	private bool isFriendListChecked=false;

	private bool isLike = false;
	public GameObject likeOnBtn;
	public GameObject likeOffBtn;

	private bool isBad = false;
	public GameObject badOnBtn;
	public GameObject badOffBtn;

	public GameObject wantBabyBtn;
	public GameObject impossBtn;
	public GameObject possBtn;

	private bool isSendBaby = false;

	public GameObject fBtn;
	public GameObject fCBtn;
	public GameObject noFightBtn;

	private bool isFight = false;

	/// <summary>
	/// View ID of the owner's character, received by serialization; it stays -1 until data arrives
	/// or while the owner has no character.
	/// </summary>
	private int playerVid = -1;

	public GameObject findSprite;

	void Awake(){
		if (gameObject.CompareTag ("Zombie"))
			isZombie = true;
	}


	// Use this for initialization
	void Start () {
		// The row sits under the grid rather than under this object, which is why OnDestroy
		// destroys it separately.
		chidsObj.transform.parent = FriendListPopup.instans.gridObj;
		chidsObj.transform.localScale = Vector3.one;
		slot = GameManager.instans.slot;

		// Points the row's drag component at the list's scroll view, so dragging a row scrolls the
		// list.
		chidsObj.GetComponent<UIDragScrollView> ().scrollView = FriendListPopup.instans.gridObj.parent.GetComponent<UIScrollView>();

		mySex = ObscuredPrefs.GetInt ("PlayerSex" + slot);

		if (!photonView.isMine) {
			addButton.SetActive (true);
			delButton.SetActive (false);

			StartCoroutine(FindSpriteCheck());

			// A "Baby" value of 100 or more counts as having a baby; in that case this player
			// can't request one from anyone.
			if (ObscuredPrefs.GetInt ("Baby" + slot) >= 100) {
				isMyBabyOn = true;
			} else {
				isMyBabyOn = false;
			}

			if (isMyBabyOn) {
				wantBabyBtn.SetActive (false);
				impossBtn.SetActive (true);
				possBtn.SetActive (false);
			}
		} else {
			chidsObj.SetActive (false);
			instance = this;
			nameLabel.color = Color.red;

			if (ObscuredPrefs.GetInt ("Baby" + slot) >= 100) {
				isBabyOn = true;
			} else {
				isBabyOn = false;
			}

			btns.SetActive (false);
		}
		FriendListPopup.instans.gridObj.GetComponent<UIGrid> ().Reposition ();


		StartCoroutine (BabyCheck());
	}

	/// <summary>
	/// Every 0.2 s, hides the find marker when PlayerFindManager is tracking a different view than
	/// this entry's player; only OnFind shows the marker.
	/// </summary>
	IEnumerator FindSpriteCheck(){
		while (true) {
			yield return new WaitForSeconds (0.2f);
			
			if (PlayerFindManager.instance.tVid != playerVid) {
				findSprite.SetActive (false);
			}

		}
	}

	/// <summary>
	/// Zombie entries leave before the first wait. Otherwise the loop refreshes every 5 s until the
	/// object is destroyed.
	/// </summary>
	IEnumerator BabyCheck(){
		while (true) {
            if (isZombie)
            {
                break;
            }
			yield return new WaitForSeconds (5f);
			if (!photonView.isMine) {
				if (ObscuredPrefs.GetInt ("Baby" + slot) >= 100) {
					isMyBabyOn = true;
				} else {
					isMyBabyOn = false;
				}

				// Same sex always shows "impossible"; "possible" is shown only when neither side
				// has a baby and no request was sent, and in any other state the buttons stay as
				// they are.
				if ("Sex_"+mySex.ToString()==sexSprite.spriteName) {
					wantBabyBtn.SetActive (false);
					impossBtn.SetActive (true);
					possBtn.SetActive (false);
				} else if (!isBabyOn && !isMyBabyOn && !isSendBaby) {
					wantBabyBtn.SetActive (false);
					impossBtn.SetActive (false);
					possBtn.SetActive (true);
				}
			} else {
				// The owner's copy refreshes its rank from the level divided by 10 (for example,
				// level 37 gives "class_ui_3"), along with the baby flag that serialization then
				// sends.
				rankSprite.spriteName = "class_ui_" + (ObscuredPrefs.GetInt ("PlayerLevel" + (int)GameManager.instans.slot) / 10).ToString ();
			
				if (ObscuredPrefs.GetInt ("Baby" + slot) >= 100) {
					isBabyOn = true;
				} else {
					isBabyOn = false;
				}
			}
		}
	}

	void OnDestroy(){
		Destroy (chidsObj);
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		// The six values must be read in exactly the order they are written.
		if (stream.isWriting) {
			//데이터는 전송한다(Local -> Remote)
			stream.SendNext(nameLabel.text);
			stream.SendNext(animalLabel.text);
			stream.SendNext(rankSprite.spriteName);
			stream.SendNext(sexSprite.spriteName);
			stream.SendNext(isBabyOn);
			if (DemoRPGMovement.instance.newPlayerObject) {
				stream.SendNext(DemoRPGMovement.instance.newPlayerObject.GetPhotonView().viewID);
			} else {
				// -1 marks a missing character, and OnFind ignores negative IDs.
				stream.SendNext (-1);
			}
		} else  {
			//데이터를 수신한다(Remote -> Local)
			nameLabel.text = (string)stream.ReceiveNext();
			animalLabel.text = (string)stream.ReceiveNext();
			rankSprite.spriteName = (string)stream.ReceiveNext();
			sexSprite.spriteName = (string)stream.ReceiveNext();
			isBabyOn = (bool)stream.ReceiveNext();
			playerVid = (int)stream.ReceiveNext ();


			// Rows are only hidden here, never shown again.
			if (TagManager.instans.isZombiePlayer != isZombie) {
				chidsObj.SetActive (false);
			} else {
				// Checks in order of precedence: my baby, then same sex, then, unless a request is
				// already pending, the other player's baby.
				if (isMyBabyOn) {
					wantBabyBtn.SetActive (false);
					impossBtn.SetActive (true);
					possBtn.SetActive (false);
				}
				else if ("Sex_"+mySex.ToString()==sexSprite.spriteName) {
					wantBabyBtn.SetActive (false);
					impossBtn.SetActive (true);
					possBtn.SetActive (false);
				} else if (!isSendBaby) {
					if (isBabyOn) {
						wantBabyBtn.SetActive (false);
						impossBtn.SetActive (true);
						possBtn.SetActive (false);
					} else {
						wantBabyBtn.SetActive (false);
						impossBtn.SetActive (false);
						possBtn.SetActive (true);
					}
				}

				// Checked once per entry: if the owner's userId is in the '/'-separated saved
				// friend codes, the row offers delete instead of add.
				if (!isFriendListChecked) {
					string[] friendCodes = ObscuredPrefs.GetString ("Friends_Code" + (int)GameManager.instans.slot).Split ('/');
					for (int i = 0; i < friendCodes.Length; i++) {
						if (friendCodes [i] == photonView.owner.userId) {
							addButton.SetActive (false);
							delButton.SetActive (true);
							break;
						}
					}
					isFriendListChecked = true;
				}
			}
		}
	}

	[PunRPC]
	public void Init(string name, int animalCode, int sex,int level){
		nameLabel.text = name;
		// Rank uses level divided by 10, so level 25 gives "class_ui_2", and sex 1 gives "Sex_1".
		animalLabel.text = GetComponent<FindAnimalString>().CodeToName(animalCode);
		sexSprite.spriteName = "Sex_" + sex;
		rankSprite.spriteName = "class_ui_" + (level/10).ToString();
	}

	public void OnLike(){
		if (isLike) {
			return;
		}
		// Liking also sets the bad flag (and OnBed does the reverse), so each entry can send only
		// one like or one bad, once.
		isLike = true;
		likeOnBtn.SetActive (false);
		likeOffBtn.SetActive (true);

		isBad = true;
		badOnBtn.SetActive (false);
		badOffBtn.SetActive (true);

		FriendListPopup.instans.OnGoodPopup ();

		// The RPC goes to the owner, so SetLike runs on the liked player's client and updates that
		// player's own save slot.
		photonView.RPC("SetLike",photonView.owner);
	}

	[PunRPC]
	void SetLike(){
		int likeCount = ObscuredPrefs.GetInt ("GoodCount" + slot) + 1;
		ObscuredPrefs.SetInt ("GoodCount" + slot, likeCount);

		// Every tenth like adds one honor: the count going from 9 to 10 raises honor by one.
		if (likeCount % 10 == 0) {
			int honor = ObscuredPrefs.GetInt ("Honor" + slot) + 1;
			ObscuredPrefs.SetInt ("Honor" + slot, honor);
		}

		DemoRPGMovement.instance.newPlayerObject.SendMessage ("PerfectHpHeal", SendMessageOptions.DontRequireReceiver);
		FriendListPopup.instans.SetListInfo ();
	}

	public void OnBed(){
		if (isBad) {
			return;
		}
		isBad = true;

		badOnBtn.SetActive (false);
		badOffBtn.SetActive (true);

		isLike = true;
		likeOnBtn.SetActive (false);
		likeOffBtn.SetActive (true);

		photonView.RPC ("SetBed", photonView.owner);
	}

	[PunRPC]
	void SetBed(){
		int badCount = ObscuredPrefs.GetInt ("BadCount" + slot) + 1;
		ObscuredPrefs.SetInt ("BadCount" + slot, badCount);

		// Every tenth bad lowers honor by one, but the result is saved only if it stays above 0:
		// honor 1 would become 0 and is left at 1.
		if (badCount % 10 == 0) {
			int honor = ObscuredPrefs.GetInt ("Honor" + slot) - 1;
			if (honor > 0)
				ObscuredPrefs.SetInt ("Honor" + slot, honor);
		}

		DemoRPGMovement.instance.newPlayerObject.SendMessage ("UnHeal", SendMessageOptions.DontRequireReceiver);
		FriendListPopup.instans.SetListInfo ();
	}

	public void OnBaby() {
		
		// Sends the view ID of the local player's own entry, so the receiver can find the
		// requester's row.
		photonView.RPC ("SendBaby", photonView.owner, DemoRPGMovement.instance.friendObject.GetPhotonView ().viewID);
		// Marks the request as pending so BabyCheck and serialization don't switch this row back
		// to "possible".
		isSendBaby = true;
		wantBabyBtn.SetActive (false);
		impossBtn.SetActive (true);
		possBtn.SetActive (false);
	}

	public void OnCallBaby(){
		if (ChangeScenePopup.instance.isNext)
			return;

        Debug.Log("BabyCall~");
        // The accepter's userId becomes the shared room name; the accepter stores IsMain_Love
        // false and the requester (via CallOnBaby) stores true. Both save map index 50 and load
        // LoveInScene.
        ObscuredPrefs.SetString ("LoveRoomName", PhotonNetwork.player.userId);
		ObscuredPrefs.SetBool ("IsMain_Love", false);

		ObscuredPrefs.SetInt ("MapSelectIndex" + GameManager.instans.slot, 50);

		photonView.RPC ("CallOnBaby", photonView.owner, PhotonNetwork.player.userId);
		FriendListPopup.instans.OffFriendList ();

		ChangeScenePopup.instance.OnNextScene("LoveInScene");
	}

	[PunRPC]
	public void CallOnBaby(string userCode){
		// Ignored while a scene change is already under way, so a player is not sent into two
		// scenes.
		if (ChangeScenePopup.instance.isNext)
			return;
		
		ObscuredPrefs.SetString ("LoveRoomName", userCode);
		ObscuredPrefs.SetBool ("IsMain_Love", true);

		ObscuredPrefs.SetInt ("MapSelectIndex" + GameManager.instans.slot, 50);
		FriendListPopup.instans.OffFriendList ();

		ChangeScenePopup.instance.OnNextScene("LoveInScene");
	}

	public void SetWantBaby () {
		isSendBaby = true;
		wantBabyBtn.SetActive (true);
		impossBtn.SetActive (false);
		possBtn.SetActive (false);
	}

	[PunRPC]
	void SendBaby (int viewId) {
		// A player who already has a baby ignores the request.
		if (isBabyOn)
			return;

		PhotonView requester = PhotonView.Find (viewId);
		if (requester == null)
			return;
		
		// Switches the requester's row on this client to the "wants baby" state.
		requester.gameObject.SendMessage("SetWantBaby", SendMessageOptions.DontRequireReceiver);
		FriendListPopup.instans.SetBtnRed ();
	}

	public void OnFight(){
		if (isFight) {
			return;
		}
		isFight = true;
		// Runs once per entry because of isFight; the owner's SendFight marks the requester's row
		// as challenging.
		photonView.RPC ("SendFight", photonView.owner, DemoRPGMovement.instance.friendObject.GetPhotonView ().viewID);
		fBtn.SetActive (false);
		fCBtn.SetActive (false);
		noFightBtn.SetActive (true);
	}

	public void OnCallFight(){
		if (ChangeScenePopup.instance.isNext)
			return;
		
		// Mirrors OnCallBaby with the fight keys, map index 51 and FightScene.
		ObscuredPrefs.SetString ("FightRoomName", PhotonNetwork.player.userId);
		ObscuredPrefs.SetBool ("IsMain_Fight", false);

		ObscuredPrefs.SetInt ("MapSelectIndex" + GameManager.instans.slot, 51);
		photonView.RPC ("CallOnFight", photonView.owner, PhotonNetwork.player.userId);
		FriendListPopup.instans.OffFriendList ();

		ChangeScenePopup.instance.OnNextScene("FightScene");
	}

	[PunRPC]
	public void CallOnFight(string userCode){
		if (ChangeScenePopup.instance.isNext)
			return;
		ObscuredPrefs.SetString ("FightRoomName", userCode);
		ObscuredPrefs.SetBool ("IsMain_Fight", true);
		ObscuredPrefs.SetInt ("MapSelectIndex" + GameManager.instans.slot, 51);

		FriendListPopup.instans.OffFriendList ();

		ChangeScenePopup.instance.OnNextScene("FightScene");
	}

	public void SetWantFight(){
		fBtn.SetActive (false);
		fCBtn.SetActive (true);
		noFightBtn.SetActive (false);
	}

	[PunRPC]
	void SendFight (int viewId) {
		PhotonView requester = PhotonView.Find (viewId);
		if (requester == null)
			return;
		
		requester.gameObject.SendMessage("SetWantFight", SendMessageOptions.DontRequireReceiver);
		FriendListPopup.instans.SetBtnRed ();
	}

	public void OnFind(){
        if (playerVid < 0)
            return;
		// Toggles tracking: if PlayerFindManager already targets this player's character it
		// untargets; otherwise it targets it and shows the marker.
		if (PlayerFindManager.instance.targetTr && PlayerFindManager.instance.targetTr == PhotonView.Find (playerVid).transform) {
			
			PlayerFindManager.instance.UnTarget ();
			findSprite.SetActive (false);
		} else {
			findSprite.SetActive (true);
			PlayerFindManager.instance.SetTarget (PhotonView.Find (playerVid).transform,playerVid);
		}
					
	}

	public void AddFriend(){
		// Splitting an empty string still gives one element, so the limit of 20 counts saved
		// entries.
		string[] friendCodes = ObscuredPrefs.GetString ("Friends_Code" + slot).Split ('/');

		if (friendCodes.Length >= 20)
			return;
		
		if (ObscuredPrefs.GetString ("Friends_Code" + slot) != string.Empty) {
			// New friends go in front ("new/old…"), and codes and names are kept in the same
			// order.
			ObscuredPrefs.SetString ("Friends_Code" + slot, photonView.owner.userId + "/" + ObscuredPrefs.GetString ("Friends_Code" + slot));
			ObscuredPrefs.SetString ("Friends_Name" + slot, nameLabel.text + "/" + ObscuredPrefs.GetString ("Friends_Name" + slot));
		} else {
			ObscuredPrefs.SetString ("Friends_Code" + slot, photonView.owner.userId);
			ObscuredPrefs.SetString ("Friends_Name" + slot, nameLabel.text);
		}

		Debug.Log(ObscuredPrefs.GetString ("Friends_Code" + slot));

		addButton.SetActive (false);
		delButton.SetActive (true);

		int addFriendCount = ObscuredPrefs.GetInt ("AddFriendCount" + GameManager.instans.slot)+1;
		// The total of friends added stops growing at 500.
		if (addFriendCount < 501) {
			ObscuredPrefs.SetInt ("AddFriendCount" + GameManager.instans.slot, addFriendCount);
		}

		FriendListPopup.instans.SetListInfo ();
	}

	public void DelFriend(){
		string[] friendCodes = ObscuredPrefs.GetString ("Friends_Code" + slot).Split ('/');
		string[] friendNames = ObscuredPrefs.GetString ("Friends_Name" + slot).Split ('/');

		string remainingCodes = string.Empty;
		string remainingNames = string.Empty;
		// Rebuilds both lists without this owner, using the same index in the names list, so the
		// two must stay parallel: removing b from "a/b/c" leaves "a/c".
		for (int i = 0; i < friendCodes.Length; i++) {
			if (friendCodes [i] == photonView.owner.userId)
				continue;

			if (remainingCodes == string.Empty) {
				remainingCodes += friendCodes [i];
				remainingNames += friendNames [i];
			} else if (friendCodes [i] != string.Empty) {
				remainingCodes = remainingCodes + "/" + friendCodes [i];
				remainingNames = remainingNames + "/" + friendNames [i];
			}
				
		}

		Debug.Log (remainingCodes);
		ObscuredPrefs.SetString ("Friends_Code" + slot, remainingCodes);
		ObscuredPrefs.SetString ("Friends_Name" + slot, remainingNames);

		addButton.SetActive (true);
		delButton.SetActive (false);

		FriendListPopup.instans.SetListInfo ();
	}

	[PunRPC]
	public void RagdollCamSet(int vId){
		// Waits 0.5 s before aiming the camera at the given view, and does nothing if that view is
		// not found by then.
		StartCoroutine (DelayRagdollCamSet(vId));
	}

	/// <summary>
	/// Same delayed camera setup as DelayRagdollCamSet (target, distance 15–20, height offset 3),
	/// started directly rather than by RPC.
	/// </summary>
	public IEnumerator MyRagdollCamSet(int vId){
		yield return new WaitForSeconds (0.5f);
		DemoRPGMovement.instance.camObj.SendMessage ("Set_Camera_Target", PhotonView.Find (vId).transform);
		DemoRPGMovement.instance.camObj.SendMessage ("Set_Distance", new Vector2 (15,20));
		DemoRPGMovement.instance.camObj.SendMessage ("SetTargetOffsetY", 3);
	}

	IEnumerator DelayRagdollCamSet(int vId){
		yield return new WaitForSeconds (0.5f);
		PhotonView target = PhotonView.Find (vId);
		if (target == null)
			yield break;
		DemoRPGMovement.instance.camObj.SendMessage ("Set_Camera_Target", target.transform);
		DemoRPGMovement.instance.camObj.SendMessage ("Set_Distance", new Vector2 (15,20));
		DemoRPGMovement.instance.camObj.SendMessage ("SetTargetOffsetY", 3);
	}
}
