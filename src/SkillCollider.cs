/*
 * Trigger volume under a PlayerSkill object that picks one target: the first MO, EN, ZEN or WOOD
 * collider to enter or stay becomes ps.targetObj and is kept until that same object leaves, after
 * which the stay callback picks another overlapping one. It disables itself in Start.
 */
using UnityEngine;

public class SkillCollider : MonoBehaviour {
    public PlayerSkill ps;

    void Awake()
    {
        ps = transform.parent.GetComponent<PlayerSkill>();
    }
    void Start()
    {
        gameObject.SetActive(false);
    }

    void OnTriggerEnter (Collider coll){
	    if(coll.CompareTag("MO") || coll.CompareTag("EN") || coll.CompareTag("ZEN"))
        {
            if (ps.targetObj == null)
            {
                ps.targetObj = coll.gameObject;
            }
            
        }else if (coll.CompareTag("WOOD"))
        {
            if (ps.targetObj == null)
            {
                ps.targetObj = coll.gameObject;
            }
            
        }
    }

    /// <summary>
    /// Clearing only on a match keeps the target when another collider leaves.
    /// </summary>
    void OnTriggerExit(Collider coll)
    {
        if (ps.targetObj == coll.gameObject)
        {
            ps.targetObj = null;
        }


    }

    void OnTriggerStay(Collider coll)
    {
        if (coll.CompareTag("MO") || coll.CompareTag("EN") || coll.CompareTag("ZEN"))
        {
            if (ps.targetObj == null)
            {
                ps.targetObj = coll.gameObject;
            }

        }
        else if (coll.CompareTag("WOOD"))
        {
            if (ps.targetObj == null)
            {
                ps.targetObj = coll.gameObject;
            }

        }
    }
}
