/*
 * A trigger volume on a child of the player decides what the parent ThirdPersonController may
 * attack, drag or eat. Enter and Stay route by tag in the same way. Tags MO, EN and ZEN fill
 * targetObj. Ragdoll fills dragObj when the ragdoll is light enough, and fills eatObj for eater 0
 * or 2. Grass fills eatObj for eater 1 or 2. Exit clears the slot that holds the leaving object.
 * The collider works only on the locally owned player, because remote copies switch themselves off
 * in Start.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// 충돌체들
/// </summary>
public class AttackCollider : MonoBehaviour
{
    public ThirdPersonController tpc;
    public ObscuredInt eater; //eatCollider 0:몬스터/유저 1:풀 2:몬,풀
    // Use this for initialization
    void Awake()
    {
        // The collider must sit directly under the object that carries ThirdPersonController,
        // since every trigger handler uses tpc without a null check.
        tpc = transform.parent.GetComponent<ThirdPersonController>();

    }
    void Start()
    {
        // Deactivating the object stops its trigger callbacks, so only the owner's copy writes
        // into tpc.
        if (!transform.parent.GetComponent<PhotonView>().isMine)
        {
            gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider coll)
    {
		if (coll.CompareTag("MO") || coll.CompareTag("EN") || coll.CompareTag("ZEN"))
        {
            if(tpc.targetObj==null)
                tpc.targetObj = coll.gameObject;
        }
        else if (coll.CompareTag("Ragdoll"))
        {
            // Ragdolls are considered only while nothing is being dragged, so the first ragdoll to
            // qualify keeps dragObj until it leaves.
            if (tpc.dragObj == null)
            {
                /////하나라도만족하면 들어가게
                if (coll.GetComponent<Ragdoll_Network>().weight <= tpc.weight)
                    tpc.dragObj = coll.gameObject;
                
                // This check runs whether or not the weight check passed, so a ragdoll too heavy
                // to drag can still become eatObj.
                if (eater == 0 || eater == 2)
                    tpc.eatObj = coll.gameObject;

                
                
            }
        }
		else if(coll.CompareTag("Grass"))
		{
            // This assignment replaces any current eatObj, even one set by a ragdoll.
            if (eater==1 || eater==2)
                tpc.eatObj= coll.gameObject;
		}

    }

    void OnTriggerExit(Collider coll)
    {
        

        // The branches exclude each other: when the leaving object is targetObj, dragObj and
        // eatObj are not checked.
        if (tpc.targetObj == coll.gameObject)
        {
            tpc.targetObj = null;
        }
        else if (tpc.dragObj == coll.gameObject)
        {
            tpc.dragObj = null;
            if (tpc.eatObj == coll.gameObject)//동시에 있다면
            {
                tpc.eatObj = null;
            }
        }
        else if(tpc.eatObj==coll.gameObject)
            tpc.eatObj = null;

		
    
        


    }

    /// <summary>
    /// The Enter routing runs again on every physics step while the object stays inside, so a slot
    /// emptied by another object's exit is refilled by one that still overlaps. Here the ragdoll
    /// must be strictly lighter: with both weights at 20, Enter accepts it but Stay does not.
    /// </summary>
    void OnTriggerStay(Collider coll)
    {
        if (coll.CompareTag("MO") || coll.CompareTag("EN") || coll.CompareTag("ZEN"))
        {
            if (tpc.targetObj == null)
                tpc.targetObj = coll.gameObject;
        }
        else if (coll.CompareTag("Ragdoll"))
        {
            if (tpc.dragObj == null)
            {
                /////하나라도만족하면 들어가게
                if (coll.GetComponent<Ragdoll_Network>().weight < tpc.weight)
                    tpc.dragObj = coll.gameObject;
                if (eater == 0 || eater == 2)
                    tpc.eatObj = coll.gameObject;
                
            }
        }
		else if(coll.CompareTag("Grass"))
		{
            if (eater==1 || eater==2)
                tpc.eatObj= coll.gameObject;
		}
    }


}
