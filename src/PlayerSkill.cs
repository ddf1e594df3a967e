/*
 * Runs the local player's three skills. OnSkillInit puts the controller into the Skill state,
 * turns on the skill collider and starts the chosen skill. BackAttack and PowerAttack fire their
 * animation RPC once, while RunAttack runs every Update as a forward dash that slows down and ends
 * itself. OnSkillEnd restores Idle and resets the dash values, and OnSkillAttack applies skill
 * damage to targetObj when one is set. Remote copies disable the component.
 */
using UnityEngine;

public class PlayerSkill : MonoBehaviour 
{
    ThirdPersonController tpc;

    CollisionFlags      collisionFlags;
    CharacterController controller;
    PhotonView photonView;

    public GameObject skillCollider;

    public GameObject targetObj;

    public bool isSkillOn;

    int skillState;

    public SKILL_STATE _skillState;

    Transform cameraTransform;

    Terrain terrain;

    PlayerSound playerSound;

    public enum SKILL_STATE
    {
        RunAttack,
        BackAttack,
        PowerAttack,
    };

    /// <summary>
    /// Dash speed in units per second, reset to 20 by OnSkillEnd; brakeSpeed sets how fast it
    /// drops, and stopTimer is the coasting time before braking starts.
    /// </summary>
    float runspeed = 20;

    float brakeSpeed = 7.3f;

    float stopTimer = 2;

    bool isRunAttackActionOn; 

    void Awake()
    {
        tpc = GetComponent<ThirdPersonController>();

        controller = GetComponent<CharacterController>();

        playerSound = GetComponent<PlayerSound>();
    }

    void Start ()
    {
        // Disabled on remote copies, so Update and OnSkillEnd do nothing there; photonView is
        // assigned only on the owner.
        if (!GetComponent<PhotonView>().isMine)
        {
            enabled = false;
        }
        else
        {
            photonView = GetComponent<PhotonView>();
            cameraTransform = Camera.main.transform;
            terrain = Terrain.activeTerrain;
        }
    }

    void Update ()
    {
        if (isSkillOn)
        {
            if (_skillState == SKILL_STATE.RunAttack)
            {
                Skill_RunAttack();
            }
        }
    }

    public void OnSkillInit()
    {
        tpc._characterState = CharacterState.Skill;

        targetObj = null;

        isSkillOn = true;

        skillCollider.SetActive(true);

        if (_skillState == SKILL_STATE.RunAttack)
        {
            photonView.RPC("RunEffectActive", PhotonTargets.All, true);
        }
        else if (_skillState == SKILL_STATE.PowerAttack)
        {
            photonView.RPC("InstantiateEffect", PhotonTargets.All);
            Skill_PowerAttack();
        }
        else if (_skillState == SKILL_STATE.BackAttack)
        {
            photonView.RPC("InstantiateEffect", PhotonTargets.All);
            Skill_BackAttack();
        }
    }

    void OnSkillEnd()
    {
        if (!enabled)
        {
            return;
        }

        tpc._characterState = CharacterState.Idle;

        isSkillOn = false;

        skillCollider.SetActive(false);

        isRunAttackActionOn = false;

        runspeed = 20;
        stopTimer = 2;

        if (_skillState == SKILL_STATE.BackAttack)
        {
            // Undoes the 180-degree turn made when BackAttack started.
            transform.Rotate(0, 180, 0);
        }
        else if (_skillState == SKILL_STATE.RunAttack)
        {
            photonView.RPC("RunEffectActive", PhotonTargets.All, false);
        }
    }

    void OnSkillAttack()
    {
        if (tpc.isControllable && targetObj)
        {
            tpc.OnSkillDamageIn(targetObj);
        }
    }

    public void ForwardMove ()
	{
		Vector3 forward = transform.forward * runspeed;

		forward *= Time.deltaTime;
		
		collisionFlags = controller.Move(forward);		
	}

    void Skill_RunAttack()
    {
        // A target found at speed 8 or more plays the attack animation once and raises braking to
        // 18.25 per second, so a dash at 20 stops in about 1.1 seconds.
        if (targetObj && !isRunAttackActionOn && runspeed >= 8)
        {
            isRunAttackActionOn = true;

            photonView.RPC("OnAnimSet", PhotonTargets.All, 3);
        }

        if (isRunAttackActionOn)
        {
            runspeed -= (brakeSpeed * 2.5f) * Time.deltaTime;

            if (runspeed <= 0)
            {
                runspeed = 0;
            }
        }
        else
        {
            tpc.animt.SetFloat("Speed", 1);
        }

        ForwardMove();

        // Without a target, the dash holds full speed for 2 seconds, then brakes at 7.3 per
        // second, so from 20 it ends about 2.7 seconds later; the Speed parameter eases down from
        // 1 once below 8.
        if (!isRunAttackActionOn)
        {
            stopTimer -= Time.deltaTime;

            if (stopTimer <= 0)
            {
                runspeed -= brakeSpeed * Time.deltaTime;
            }

            if (runspeed <= 0)
            {
                OnSkillEnd();
            }
            else if (runspeed <= 8)
            {
                tpc.animt.SetFloat("Speed", runspeed / 8);
            }
        }
    }

    void Skill_BackAttack()
    {
        photonView.RPC("OnAnimSet", PhotonTargets.All, 3);

        transform.Rotate(0, 180, 0);
    }

    void Skill_PowerAttack()
    {
        photonView.RPC("OnAnimSet", PhotonTargets.All, 3);
    }
}
