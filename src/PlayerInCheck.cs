/*
 * On the owning client, polls tagged objects near this transform to set the parent
 * ThirdPersonController's enemy and team flags, and enables quadruped grounders only within 30
 * units. Awake caches the parent controller, then Start finds the grounder and starts two endless
 * coroutines. PlayerCheck spaces its searches with short waits, and GrounderCheck repeats every
 * 0.51 s.
 */
using UnityEngine;
using System.Collections;
using RootMotion.FinalIK;

public class PlayerInCheck : MonoBehaviour
{
	[HideInInspector]
	public Transform transform;
	ThirdPersonController tpc;
	GrounderQuadruped myGq;
	public bool isGorilla = false;

	void Awake()
	{
		transform = GetComponent<Transform>();
		tpc = transform.parent.GetComponent<ThirdPersonController>();
	}

	void Start()
	{
		// Looked up before the gorilla deactivation below, since GetComponentInChildren skips
		// inactive objects by default.
		myGq = transform.parent.GetComponentInChildren<GrounderQuadruped>();

		if(isGorilla)
		{
			myGq.gameObject.SetActive(false);
		}

		// Non-owners only disable the component, so neither coroutine runs for them.
		if(transform.parent.GetComponent<PhotonView>().isMine)
		{	
			StartCoroutine(PlayerCheck());
			StartCoroutine(GrounderCheck());
		}
		else
		{
			enabled = false;
		}
	}

	IEnumerator PlayerCheck()
	{
		bool isInEnnemy = false;

		while(true)
		{
			// Checks run in the order EN, ZEN, then MO, and each runs only if nothing within 10
			// units was found yet; a pass with nothing near waits about 0.31 s in total.
			GameObject[] e_players = GameObject.FindGameObjectsWithTag("EN");
			
			isInEnnemy = false;

			for(int i= 0;i<e_players.Length;i++)
			{
				if(Vector3.Distance(e_players[i].transform.position,transform.position) < 10f)
				{
					isInEnnemy = true;
					break;
				}
			}

			yield return new WaitForSeconds(0.07f);

			if(!isInEnnemy)
			{
				GameObject[] e_playersZ = GameObject.FindGameObjectsWithTag("ZEN");
				
				for(int i= 0;i<e_playersZ.Length;i++)
				{
					if(Vector3.Distance(e_playersZ[i].transform.position,transform.position) < 10f)
					{	
						isInEnnemy = true;
						break;	
					}
				}

				yield return new WaitForSeconds(0.07f);
			}

			if(!TagManager.instans.isZombiePlayer && !isInEnnemy)
			{
				yield return new WaitForSeconds(0.05f);

				GameObject[] monsters = GameObject.FindGameObjectsWithTag("MO");

				for(int i= 0;i<monsters.Length;i++)
				{
					if(Vector3.Distance(monsters[i].transform.position,transform.position) < 10f)
					{	
						isInEnnemy = true;
						break;	
					}
				}
			}

			// Written once per pass, after all three checks, so the flag never drops to false
			// mid-pass.
			tpc.isInEnnemy = isInEnnemy;


			yield return new WaitForSeconds(0.06f);

			GameObject[] t_players = GameObject.FindGameObjectsWithTag("TE");
			tpc.isInTeam = false;

			for(int i = 0;i<t_players.Length;i++)
			{
				// Teammates count within 15 units, wider than the 10 used for enemies.
				if(Vector3.Distance(t_players[i].transform.position,transform.position) < 15f)
				{
					tpc.isInTeam = true;
					break;
				}
			}
			yield return new WaitForSeconds(0.06f);
		}
	}

	IEnumerator GrounderCheck()
	{
		while(true)
		{
			GameObject[] grounders = GameObject.FindGameObjectsWithTag("Grounder Quadruped");

			// A tagged object without GrounderQuadruped throws here; the catch logs it and skips
			// the rest of this pass.
			try
			{
				for(int i= 0;i<grounders.Length;i++)
				{
					if(Vector3.Distance(grounders[i].transform.position,transform.position) < 30f)
					{
						grounders[i].GetComponent<GrounderQuadruped>().enabled = true;
					}
					else
					{
						grounders[i].GetComponent<GrounderQuadruped>().enabled = false;
					}
				}
			}
			catch{Debug.Log("GrounderError");}

			if(myGq)
			{
				// The own grounder object stays inactive while resting or while a gorilla.
				if(tpc.isRest || isGorilla)
				{
					myGq.gameObject.SetActive(false);
				}
				else
				{
					myGq.gameObject.SetActive(true);
				}
			}

			yield return new WaitForSeconds(0.51f);
		}
	}
}
