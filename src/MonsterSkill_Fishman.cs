/*
 * Attack selector for the Fishman boss, using the same random split as the other monster skill
 * scripts. Skill 1 damages the current skill target and passes this monster's ownership to that
 * target's owner. The eaten ragdoll is found through the body connected to a child HingeJoint, not
 * through a stored view id. Effects are created either locally with Instantiate or on all clients
 * through the OnEffectInstantiate RPC.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MonsterSkill_Fishman : MonoBehaviour {

    private PhotonView photonView;

    public int attackIndex;
    public ObscuredFloat skillDamege_1 = 10;

	private MonsterControl mc;
    private HingeJoint hj;
	// Use this for initialization
	void Awake ()
	{
		mc = this.GetComponent<MonsterControl>();
        photonView = GetComponent<PhotonView>();
        // Takes the first HingeJoint on this object or its children; OnSkillEatFinish reads its
        // connected body.
        hj = this.GetComponentInChildren<HingeJoint>();
	}

    void OnAttackCheck()
    {
        // The outcomes are 0–17: 7/18 basic attack, 4/18 skill 1, 4/18 skill 2 and 3/18 skill 3.
        int rand = Random.Range(0, 18);
        if (rand < 7)
        {
            attackIndex = 0;
        }
        else if (rand < 11)
        {
            attackIndex = 1;
        }
        else if (rand < 15)
        {
            attackIndex = 2;
        }
        else
        {
            attackIndex = 3;
        }

        if (attackIndex == 0)
        {
            NomalAttack();
        }
        else if (attackIndex == 1)
        {
            OnSkill1();
        }
        else if (attackIndex == 2)
        {
            OnSkill2();
        }
        else if (attackIndex == 3)
        {
            OnSkill3();
        }
    }

    void OnSkillAttack(int num)
    {
        if (num == 1)
        {
            Instantiate(Resources.Load("Effect/Fishman_StrikeEffect"), this.transform.position + this.transform.forward * 5f + Vector3.up * 4f, this.transform.rotation);
            // Damage and the ownership change happen only on the current owner, and only when
            // there is a skill target.
            if (photonView.isMine && mc.skillTargetObj)
            {
                var targetPv = mc.skillTargetObj.transform.parent.GetComponent<PhotonView>();
                // Sends skillDamege_1 as a plain float, together with this view id, to every
                // client.
                targetPv.RPC("OnSkillDam", PhotonTargets.All, (float)skillDamege_1,photonView.viewID);
                // After the transfer, isMine becomes true on the target owner's client, so later
                // owner-only steps such as OnEatAttack run there.
                photonView.TransferOwnership(targetPv.ownerId);
            }
        }
        else if (num == 2)
        {
            Instantiate(Resources.Load("Effect/Fishman_StompEffect"), this.transform.position, Quaternion.identity);
        }
    }

    void OnSkillEnd()
    {
        mc.OnAttackFinish();
    }

    void OnSkillEatFinish()
    {

        // Runs only on the master client and only while the joint holds a body. The ragdoll's
        // PhotonView is looked up from that body upward, and RagdollDestroy goes to all clients.
        if(hj.connectedBody!=null && PhotonNetwork.isMasterClient)
        {
            var ragdollPv = hj.connectedBody.GetComponentInParent<PhotonView>();
            ragdollPv.RPC("RagdollDestroy", PhotonTargets.All);
        }
        mc.OnAttackFinish();
    }




    void OnEatAttack()
    {
        // As with the other bosses, only the owner with a skill target starts the eat; an owner
        // without a target finishes the attack at once.
        if (photonView.isMine && mc.skillTargetObj)
        {
            mc.animt.SetBool("IsEat", true);
            var pv = mc.skillTargetObj.transform.parent.GetComponent<PhotonView>();
            pv.RPC("EatDie", pv.owner, photonView.viewID);
            photonView.RPC("OnEffectInstantiate", PhotonTargets.All, "Blood_Explosion", this.transform.position + this.transform.forward * 5 + Vector3.up * 7, this.transform.rotation,0.1f);
        }
        else if (photonView.isMine)
        {
            mc.animt.SetBool("IsEat", false);
            mc.OnAttackFinish();
        }
    }

    void NomalAttack()
    {
        this.gameObject.SendMessage("AttackStart", SendMessageOptions.DontRequireReceiver);
    }

    void OnSkill1()
    {
        photonView.RPC("OnEffectInstantiate", PhotonTargets.All, "BossPowerAttackEffect", this.transform.position, this.transform.rotation, 0.01f);
        mc.SetSkill(1);
    }

    void OnSkill2()
    {
        photonView.RPC("OnEffectInstantiate", PhotonTargets.All, "BossPowerAttackEffect", this.transform.position, this.transform.rotation, 0.01f);
        mc.SetSkill(2);
    }

    void OnSkill3()
    {
        // Skill 3 announces two effects on all clients before handing the skill to MonsterControl.
        photonView.RPC("OnEffectInstantiate", PhotonTargets.All, "BossPowerAttackEffect", this.transform.position, this.transform.rotation, 0.01f);
        photonView.RPC("OnEffectInstantiate", PhotonTargets.All, "Fishman_BloodStrikeEffect", this.transform.position + this.transform.forward * 5 + Vector3.up * 6, this.transform.rotation, 0.7f);
        mc.SetSkill(3);
    }
}
