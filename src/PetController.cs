/*
 * A networked pet follows its owner's player and walks to whatever that player is eating. On the
 * owning client, Update finds the player and picks Idle, Move or Eat from the player's state and
 * the distance. It then drives the NavMeshAgent and the Animator. Position, rotation and Speed are
 * streamed on each serialize tick. Other clients disable the agent and ease the pet toward the
 * last pose they received. The owner also spawns a network name label and destroys it together
 * with the pet in OnDie.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PetController : Photon.MonoBehaviour
{
	public Transform playerObj;
	ThirdPersonController tpc;
	/// <summary>
	/// This field hides the inherited transform property, and Awake fills it with the cached
	/// component.
	/// </summary>
	[HideInInspector]
	public Transform transform;
	UnityEngine.AI.NavMeshAgent nv; 
	Animator animator;
	public GameObject NameUiObj;
	public enum PetState
	{
		Idle,
		Move,
		Eat
	}
	public PetState _petState;
	Vector3 eatTargetPos;

	public bool isEat;




	public string name="NoName";
	void Awake()
	{
		transform = GetComponent<Transform>();
		nv = GetComponent<UnityEngine.AI.NavMeshAgent>();
		animator = GetComponentInChildren<Animator>();
	}

	// Use this for initialization
	void Start()
	{
		if (!photonView.isMine)
		{
			nv.enabled = false;
		}
		else
		{
			// The label text comes from the player name stored for the current slot and replaces
			// the default.
			name = ObscuredPrefs.GetString("PlayerName" + GameManager.instans.slot);

			NameUiObj = PhotonNetwork.Instantiate("PetNameUi", Vector3.zero, Quaternion.identity, 0);
			NameUiObj.GetPhotonView().RPC("Init", PhotonTargets.All, name,10, GetComponent<PhotonView>().viewID);

			GetComponent<UiTargetFollow>().targetUi = NameUiObj.transform;
		}
	}

	void OnDie()
	{
		PhotonNetwork.Destroy(NameUiObj);
		PhotonNetwork.Destroy(this.gameObject);
	}

	Vector3 correctPetPos = Vector3.zero;
	Quaternion correctPetRot = Quaternion.identity;
	
	/// <summary>
	/// Write order and read order must match: position, then rotation, then Speed.
	/// </summary>
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(transform.position);
			stream.SendNext(transform.rotation);
			stream.SendNext(animator.GetFloat("Speed"));
		}
		else
		{
			correctPetPos = (Vector3)stream.ReceiveNext();
			correctPetRot = (Quaternion)stream.ReceiveNext();
			animator.SetFloat("Speed", (float)stream.ReceiveNext());
		}
	}
	
	void Update()
	{
		if (photonView.isMine)
		{
			if (playerObj == null)
			{
				PlayerSearch();

				// While the player is missing, the whole frame is skipped and PlayerSearch runs
				// again next frame.
				if (playerObj == null)
					return;
			}

			// While the player eats, the target position is refreshed every frame. When the player
			// leaves the eat state, the pet drops to Idle and clears the eat animation.
			if(tpc._characterState==CharacterState.Eat && tpc.eatObj)
			{
				eatTargetPos = tpc.eatObj.transform.position;
				_petState = PetState.Eat;
			}
			else if(tpc._characterState != CharacterState.Eat && _petState == PetState.Eat)
			{
				_petState = PetState.Idle;
				isEat = false;
				animator.SetBool("IsEat", false);
				
			}
			// Distance is measured to DemoRPGMovement's player object and stays 0 when that check
			// fails, while the teleport and Move use playerObj.
			float distance=0;
			if(DemoRPGMovement.instance.newPlayerObject.transform!=null)
			{
				distance = Vector3.Distance(transform.position, DemoRPGMovement.instance.newPlayerObject.transform.position);
			}

			// At 50 units or more the pet jumps to the player. Otherwise Idle starts moving at 10
			// units or more and Move stops under 3, so between 3 and 10 the current state holds.
			if (distance >= 50)
			{
				transform.position = playerObj.position;
			}

			else if(_petState==PetState.Idle && distance>=10)
			{
				_petState = PetState.Move;
			}
			else if(_petState == PetState.Move && distance<3)
			{
				_petState = PetState.Idle;
			}
			
			if(_petState == PetState.Eat)
			{
				// Within 3.5 units the eat animation starts once, guarded by isEat, and the agent
				// stops. Farther away the pet walks to the target and the flag is reset.
				if (Vector3.Distance(transform.position, eatTargetPos) <= 3.5f)
				{
					if (isEat == false)
					{
						isEat = true;
						
						animator.SetTrigger("TriggerEat");
						animator.SetBool("IsEat", true);
						nv.Stop();
						nv.ResetPath();
						animator.SetFloat("Speed",0);
					}
				}
				else
				{
					nv.SetDestination(eatTargetPos);
					animator.SetFloat("Speed", 1);
					isEat = false;
					animator.SetBool("IsEat", false);
				}
			}
			else if (_petState == PetState.Move)
			{
				nv.SetDestination(playerObj.position);
				animator.SetFloat("Speed", 1);
			}
			else if(_petState == PetState.Idle)
			{
				nv.Stop();
				nv.ResetPath();
				// Speed falls by 2 per second, so from 1 it reaches 0 in about half a second, and
				// the last step can leave it slightly below 0.
				if (animator.GetFloat("Speed") > 0)
				{
					animator.SetFloat("Speed", animator.GetFloat("Speed") - Time.deltaTime*2);
				}
				
			}
		}
		else
		{
			// A factor of deltaTime*5 closes about 8% of the gap per frame at 60 fps, and a gap of
			// 5 or more snaps straight to the received position.
			transform.position = Vector3.Lerp(transform.position, correctPetPos, Time.deltaTime * 5);
			transform.rotation = Quaternion.Lerp(transform.rotation, correctPetRot, Time.deltaTime * 5);
			if (Vector3.Distance(transform.position, correctPetPos) >= 5)
			{
				transform.position = correctPetPos;
			}
		}
	}

	void PlayerSearch()
	{
		// Any exception while reading the player is swallowed, leaving playerObj as it was so that
		// Update retries on the next frame.
		try
		{
			playerObj = DemoRPGMovement.instance.newPlayerObject.transform;
			tpc = playerObj.GetComponent<ThirdPersonController>();
			
		}
		catch
		{
			
		}
	}
}
