/*
 * Attack selector for the Ent boss. OnAttackCheck picks a basic attack or one of three skills at
 * random, announces the skill's effect on all clients, and hands the skill to
 * MonsterControl.SetSkill. OnSkillAttack spawns the matching effect locally. An eat attack sends
 * EatDie to the owner of the target. SetRagdollObj records the eaten ragdoll's view id so
 * OnSkillEatFinish can have the master client destroy it.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MonsterSkill_Ent : MonoBehaviour
{
    private PhotonView photonView;

    public int attackIndex;
    public ObscuredFloat skillDamege_1 = 10;

	private MonsterControl mc;
	// Use this for initialization
	void Awake ()
	{
		mc = this.GetComponent<MonsterControl>();
		photonView = GetComponent<PhotonView>();
	}

    void OnAttackCheck()
    {
        // The int overload excludes 18, giving 18 outcomes: 0–6 is the basic attack (7/18), 7–10
        // is skill 1 (4/18), 11–14 is skill 2 (4/18) and 15–17 is skill 3 (3/18).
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
            // Effects are created only on the client running this handler, ahead of the Ent for
            // skills 1 and 2 and just above its position for skill 3.
            Instantiate(Resources.Load("Effect/Ent_Skill_1"), this.transform.position + this.transform.forward * 8, this.transform.rotation);
        }
        else if (num == 2)
        {
            Instantiate(Resources.Load("Effect/Ent_Skill_2"), this.transform.position + this.transform.forward * 6, this.transform.rotation);
        }
        else if (num == 3)
        {
            Instantiate(Resources.Load("Effect/Ent_Skill_3"), this.transform.position + Vector3.up*0.3f, this.transform.rotation);
        }
    }

    /// <summary>
    /// -1 means no eaten ragdoll is recorded, and it is reset after each eat finish.
    /// </summary>
    int eatenRagdollViewId = -1;
	void OnSkillEnd()
	{
        
		mc.OnAttackFinish();

	}
    void OnSkillEatFinish()
    {
        // Only the master client sends the destroy, and only for a positive stored id.
        if (eatenRagdollViewId > 0 && PhotonNetwork.isMasterClient)
        {
            PhotonView.Find(eatenRagdollViewId).RPC("RagdollDestroy", PhotonTargets.MasterClient);
        }
        mc.OnAttackFinish();
        eatenRagdollViewId = -1;
    }






    void OnEatAttack()
    {
        // Only the owner acts here; with no skill target the eat is cancelled and the attack
        // finishes at once.
        if (photonView.isMine && mc.skillTargetObj)
        {
            mc.animt.SetBool("IsEat", true);
            // The target's PhotonView is on its parent, and EatDie goes only to that view's owner,
            // carrying this monster's view id.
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

    public void SetRagdollObj(int viewId)
    {
        eatenRagdollViewId = viewId;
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
        mc.SetSkill(3);
    }
}
