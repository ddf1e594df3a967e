/*
 * Drives a networked animal character from joystick or keyboard input and runs its action states.
 * Awake caches components on every instance, but Start resolves the joystick, controller, camera
 * and UI sprites only on the owning client, and Update's controllable branch dereferences them.
 * Each Update does one of three things. It pins the character to a jaw object while biting, or
 * restores it after a bite ends. When no hit, attack or skill is playing, it turns input into a
 * smoothed direction and speed, applies gravity and a buffered jump, and moves the
 * CharacterController. It then ticks cooldowns, maps the shared _characterState to animator
 * parameters, and handles idle-to-eat and idle-to-rest transitions, broadcasting state changes
 * through Photon RPCs that the button handlers also use.
 */
using UnityEngine;
using System.Collections;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Action states held in _characterState; their integer values are sent through the OnAnimSet RPC
/// and, in SetTriggerStyleInt, appended to AnimT_ to form an animator trigger name, e.g. Attack
/// gives AnimT_2.
/// </summary>
public enum CharacterState
{
    Idle = 0,
    Hit = 1,
    Attack = 2,
    Jumping = 3,
    Rest = 4,
    Eat = 5,
    Running = 6,
    Walking = 7,
    Skill = 8,
}

public class ThirdPersonController : MonoBehaviour
{
    /// <summary>
    /// Passed to BiteCheck.CheckWeight and to the jaw object when a bite starts.
    /// </summary>
    public int weight = 10;
    public float walkSpeed = 2.0f;
    public bool canJump;
    public float inAirControlAcceleration = 3.0f;
    /// <summary>
    /// Overwritten by OnJump and turned into a launch speed by CalculateJumpVerticalSpeed.
    /// </summary>
    public float jumpHeight = 0.5f;
    [HideInInspector]
    public float gravity = 20.0f;
    [HideInInspector]
    public float speedSmoothing = 20.0f;
    /// <summary>
    /// Degrees per second that moveDirection may turn toward the input direction once the character
    /// is fast or airborne.
    /// </summary>
    public float rotateSpeed = 100.0f;
    /// <summary>
    /// Minimum seconds after a jump before ApplyJumping may launch again.
    /// </summary>
    private float jumpRepeatTime = 0.05f;
    /// <summary>
    /// A jump press stays buffered this long, so pressing 0.1 s before landing still jumps on
    /// touchdown.
    /// </summary>
    private float jumpTimeout = 0.15f;
    /// <summary>
    /// Grace period for IsGroundedWithTimeout after the last grounded frame.
    /// </summary>
    private float groundedTimeout = 0.25f;
    private Vector3 moveDirection = Vector3.zero;
    /// <summary>
    /// Starts at -10 so no buffered jump is pending at spawn; DidJump sets it back to -10 to
    /// consume the press.
    /// </summary>
    public float lastJumpButtonTime = -10.0f;
    private float lastJumpTime = -1.0f;
    /// <summary>
    /// Seconds since isMoving last flipped between true and false.
    /// </summary>
    private float lockCameraTimer = 0.0f;
    private float verticalSpeed = 0.0f;
    private float moveSpeed = 0.0f;
    /// <summary>
    /// Result of the latest controller.Move; IsGrounded reads CollidedBelow from it, so grounding
    /// reflects the previous move.
    /// </summary>
    private CollisionFlags collisionFlags;
    /// <summary>
    /// Added to every movement vector and cleared on each grounded frame.
    /// </summary>
    public Vector3 inAirVelocity = Vector3.zero;
    private bool jumping = false;
    private bool jumpingReachedApex = false;
    private bool movingBack = false;
    private bool isMoving = false;
    private float walkTimeStart = 0.0f;
    private float lastGroundedTime = 0.0f;
    
    [HideInInspector]
    public UIJoystick NGUI_Joystic;
    [HideInInspector]
    public Animator animt;
    
    [HideInInspector]
    public new Transform transform;
    
    /// <summary>
    /// Shared state read and written by Update, the button handlers and the hit coroutine; several
    /// of them drop it back to Idle.
    /// </summary>
    public CharacterState _characterState;
    
    
    public bool isControllable = true;
    /// <summary>
    /// Skill cooldown length in seconds; the skill is ready only when skillcoolTimer has climbed
    /// back to this value.
    /// </summary>
    public ObscuredFloat skillCool = 7f;
    float skillcoolTimer = 5f;
    
    /// <summary>
    /// While true the character neither starts nor continues eating.
    /// </summary>
    public bool isInEnnemy;
    
    public bool isInTeam;
    
    PhotonView photonView;
    
    PlayerStat ps;
    
    PlayerSkill pSkill;
    
    PlayerPhotonControl ppc;
    
    PlayerSound playerSound;

    int myAnimalCode;
    
    MasterStatChecker msc;

    public bool isSleepEffecter;
    /// <summary>
    /// Offset of the sleep effect along the character's forward (z) and right (x) axes; y is not
    /// used.
    /// </summary>
    public Vector3 sleepPos = Vector3.zero;
    
    /// <summary>
    /// Per-frame displacement multiplied by 25; Update compares its squared length against 0.001 to
    /// detect a stalled walk or run.
    /// </summary>
    Vector3 velocity = Vector3.zero;
    Vector3 lastPos;

    
    Transform cameraTransform;

    public float _speed;

    /// <summary>
    /// True during the 4 s after SetSummon, when the summon button teleports instead of requesting
    /// a new summon.
    /// </summary>
    [HideInInspector]
    public bool isSummonOn = false;
    [HideInInspector]
    public int summonViewId = 0;
    UISprite summonBtnSprite;
    UISprite summonBtnSpriteFill;

    public ObscuredFloat summonCoolTime = 5f;

    /// <summary>
    /// Idle seconds counted toward resting; movement, attacks, skills, hits and finished meals
    /// reset it.
    /// </summary>
    public float restTime;
    public bool isRest;


    private void Awake()
    {
        // Caches the Transform into the field that hides Component.transform.
        transform = GetComponent<Transform>();
        ppc = GetComponent<PlayerPhotonControl>();
        animt = GetComponentInChildren<Animator>();
        photonView = GetComponent<PhotonView>();
        ps = GetComponent<PlayerStat>();
        playerSound = GetComponent<PlayerSound>();
        
    }
    
    void Start()
    {
        

        // Only the owning client wires up input, controller, camera, skill, UI sprites and animal
        // code; on other instances these stay unset.
        if (GetComponent<PhotonView>().isMine)
        {
            NGUI_Joystic = GameObject.FindWithTag("NGUI_JOYSTICK").GetComponent<UIJoystick>();

            // Starting the timer full makes the skill usable immediately.
            skillcoolTimer = skillCool;
            controller = GetComponent<CharacterController>();
            cameraTransform = Camera.main.transform;
            // Gives moveDirection a non-zero start so the LookRotation in Update has a valid
            // direction before any input.
            moveDirection = transform.TransformDirection(Vector3.forward);

            pSkill = GetComponent<PlayerSkill>();
            msc = GetComponent<MasterStatChecker>();
            StartCoroutine(IdleRandom());

            summonBtnSprite = GameObject.Find("SummonButton").GetComponentInChildren<UISprite>();
            summonBtnSpriteFill = GameObject.Find("SummonButtonFill").GetComponentInChildren<UISprite>();
            skillCoolSprite = GameObject.Find("PowerBtnCoolTime").GetComponentInChildren<UISprite>();
            myAnimalCode = TagManager.instans.MyAnimalCode;

        }
    }

    /// <summary>
    /// Reads input into h and v, builds a camera-relative direction, and sets moveSpeed plus a
    /// Walking, Running or Idle state from the stick deflection.
    /// </summary>
    void UpdateSmoothedMovementDirection()
    {
        
        var grounded = IsGrounded();

        // Camera forward flattened onto the ground plane; camRight is it rotated 90° about Y, so
        // forward (0,0,1) gives right (1,0,0).
        Vector3 camForw = cameraTransform.TransformDirection(Vector3.forward);
        camForw.y = 0;
        camForw = camForw.normalized;

        Vector3 camRight = new Vector3(camForw.z, 0, -camForw.x);

        v = 0;
        h = 0;
        // On desktop, raw axes in -1..1 are scaled by the joystick radius so keyboard input lands
        // in the same range as the on-screen stick position used on mobile.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer
            )
        {
            v = Input.GetAxisRaw("Vertical") * NGUI_Joystic.radius;
            h = Input.GetAxisRaw("Horizontal") * NGUI_Joystic.radius;
        }
        else
        {
            v =NGUI_Joystic.position.y;
            h = NGUI_Joystic.position.x;
        }



        // Are we moving backwards

        if (v < -0.2f)
            movingBack = true;
        else
            movingBack = false;
        
        bool wasMoving = isMoving;
        isMoving = Mathf.Abs(h) > 0.1f || Mathf.Abs(v) > 0.1f;
        
        Vector3 targetDirection = h * camRight + v * camForw;

        lockCameraTimer += Time.deltaTime;
        
        // Any change between moving and standing restarts the camera lock timer.
        if (isMoving != wasMoving)
        {
            lockCameraTimer = 0.0f;
        }

        if (targetDirection != Vector3.zero)
        {
            // Grounded and slower than 90% of half the stat speed, the direction snaps to the
            // input; otherwise it turns gradually. With GetSpeed 6 the cutoff is 2.7.
            if (moveSpeed < ps.GetSpeed() / 2.0f * 0.9f && grounded)
            {
                moveDirection = targetDirection.normalized;
            }
            else
            {
                moveDirection = Vector3.RotateTowards(moveDirection, targetDirection, rotateSpeed * Mathf.Deg2Rad * Time.deltaTime, 1000);
                moveDirection = moveDirection.normalized;
            }
        }

        float curSmooth = speedSmoothing * Time.deltaTime;
        
        // Resets to Idle each frame unless eating, so the state set below reflects this frame's
        // input only.
        if(_characterState != CharacterState.Eat)
            _characterState = CharacterState.Idle;
        float stickValue = 0f;
        // Deflection is the sum of both axes as a fraction of the radius, capped at 1. With radius
        // 100, h 30 and v 40 give 0.7, so _speed is 70% of the stat speed and the state becomes
        // Running because that is at least half.
        if (Mathf.Abs(v) + Mathf.Abs(h) >= NGUI_Joystic.radius)
            stickValue = 1f;
        else
            stickValue = (Mathf.Abs(v) + Mathf.Abs(h)) / NGUI_Joystic.radius;

        _speed = ps.GetSpeed() * stickValue;

        if (_speed >= ps.GetSpeed() / 2.0f)
        {
            _characterState = CharacterState.Running;
        }
        else if(_speed>0.0f)
        {
            _characterState = CharacterState.Walking;
        }
        
        // Speed eases toward the target but drops to zero at once when input stops; any input also
        // cancels the eat animation and the rest count.
        if (_speed > 0.0f)
        {

            moveSpeed = Mathf.Lerp(moveSpeed, _speed, curSmooth);
            restTime = 0.0f;
            animt.SetBool("IsEat", false);
        }
        else
        {
            moveSpeed = 0.0f;
        }
    }

    /// <summary>
    /// Launches when grounded, jumping is enabled, and a press lies within jumpTimeout; blocked for
    /// jumpRepeatTime after the last jump. The DidJump message reaches this component and consumes
    /// the press.
    /// </summary>
    void ApplyJumping()
    {
        
        if (lastJumpTime + jumpRepeatTime > Time.time)
            return;

        if (IsGrounded() && canJump)
        {
            if (Time.time < lastJumpButtonTime + jumpTimeout)
            {
                verticalSpeed = CalculateJumpVerticalSpeed(jumpHeight);
                SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
            }
        }
        
    }

    /// <summary>
    /// Flags the apex on the first non-rising frame of a jump, then zeroes vertical speed on the
    /// ground or accelerates it downward in the air.
    /// </summary>
    void ApplyGravity()
    {
        if (isControllable)
        {
            if (jumping && !jumpingReachedApex && verticalSpeed <= 0.0f)
            {
                jumpingReachedApex = true;
                SendMessage("DidJumpReachApex", SendMessageOptions.DontRequireReceiver);
            }

            if (IsGrounded())
                verticalSpeed = 0.0f;
            else
                verticalSpeed -= gravity * Time.deltaTime;
        }
    }

    float CalculateJumpVerticalSpeed(float targetJumpHeight)
    {
        // Launch speed from v = sqrt(2gh); with height 0.5 and gravity 20 this is sqrt(20), about
        // 4.47.
        return Mathf.Sqrt(2 * targetJumpHeight * gravity);
    }

    /// <summary>
    /// Buffers a jump of the given height; ApplyJumping acts on it within jumpTimeout.
    /// </summary>
    public void OnJump(float height)
    {
        jumpHeight = height;
        lastJumpButtonTime = Time.time;
    }
    
    /// <summary>
    /// Marks the jump active, re-arms apex detection, starts the repeat guard and clears the
    /// buffered press.
    /// </summary>
    void DidJump()
    {
        jumping = true;
        jumpingReachedApex = false;
        lastJumpTime = Time.time;
        lastJumpButtonTime = -10;
    }

    public float eatTimer;
    public GameObject targetObj;
    public GameObject dragObj;
    public GameObject eatObj;
    public string testStr;
    float summonCoolTimer = 0f;
    float summonTimer = 0f;

    private void Update()
    {
        
        
        // While a jaw object exists, the character is carried by it instead of moving itself.
        if (isControllable && jawObj)
        {
            transform.position = jawObj.transform.position;
        }
        else if (isControllable && isBite)
        {
            // Reached when a bite is still flagged but its jaw object no longer exists: clears the
            // flag and re-enables the skin on every client.
            isBite = false;
            photonView.RPC("SkindEnable", PhotonTargets.All, true);
        }
        else if (isControllable && _characterState != CharacterState.Hit && _characterState != CharacterState.Attack && _characterState!=CharacterState.Skill)
        {
            if (Input.GetButtonDown("Jump"))
                lastJumpButtonTime = Time.time;

            UpdateSmoothedMovementDirection();
            // Gravity runs before jumping so a grounded frame's zeroed vertical speed is replaced
            // by the launch speed before the move.
            ApplyGravity();
            ApplyJumping();

            // Horizontal speed along moveDirection plus vertical speed and carried air velocity,
            // scaled to this frame's distance.
            Vector3 movement = moveDirection * moveSpeed + new Vector3(0, verticalSpeed, 0) + inAirVelocity;
            movement *= Time.deltaTime;
            collisionFlags = controller.Move(movement);
        }


        // Uses lastPos from the previous frame, so this measures every position change, including
        // jaw-carried and teleport moves.
        velocity = (transform.position - lastPos)*25;
        


        if (isControllable)
        {
            // Counts up to just past summonCoolTime and fills the button sprite; OnSummonBtn
            // accepts a new summon once the timer reaches the cooldown.
            if (summonCoolTimer <= summonCoolTime)
            {
                summonCoolTimer += Time.deltaTime;
                summonBtnSpriteFill.fillAmount = summonCoolTimer / summonCoolTime;
            }

            SkillCoolTimeCheck();
            if (animt)
            {
                // A walk or run with squared scaled velocity below 0.001, i.e. under about 0.0013
                // units of displacement this frame, drops back to Idle.
                if (isControllable && velocity.sqrMagnitude < 0.001f && (_characterState == CharacterState.Running || _characterState == CharacterState.Walking))
                {
                    _characterState = CharacterState.Idle;
                    animt.SetFloat("Speed", 0.0f);
                }
                else if(_characterState == CharacterState.Idle)
                {
                    animt.SetFloat("Speed", 0.0f);
                }
                else if (_characterState == CharacterState.Running)
                {
                    animt.SetFloat("Speed", 1.0f);
                }
                else if (_characterState == CharacterState.Walking)
                {
                    animt.SetFloat("Speed", 0.2f);
                }
            }

            // Keyboard shortcuts for the power and attack buttons.
            if (Input.GetKeyDown(KeyCode.H))
            {
                OnPowerBtn();
            }
            if(Input.GetKeyDown(KeyCode.K))
            {
                OnAttackButton();
            }

            // Closes the summon offer window when its 4 s run out.
            if (isSummonOn)
            {
                summonTimer -= Time.deltaTime;
                if(summonTimer<=0.0f)
                {
                    isSummonOn = false;
                    summonBtnSprite.color = Color.white;
                }
            }

            // The bite cooldown only counts down while no jaw object is held.
            if (biteCoolTime > 0.0f && jawObj==null)
                biteCoolTime -= Time.deltaTime;

            
            if (dragDelay >= 0.0f)
                dragDelay -= Time.deltaTime;



            // Rotation follows moveDirection except during attack and skill, when the character is
            // instead pushed down at 8 units per second, which keeps collisionFlags updated while
            // normal movement is suspended.
            if (_characterState != CharacterState.Attack && _characterState != CharacterState.Skill)
            {
                transform.rotation = Quaternion.LookRotation(moveDirection);
            }
            else
            {
                collisionFlags = controller.Move(Time.deltaTime*Vector3.down * 8f);
            }
            

            // Idle, not dragging and not near an enemy: an available eat object starts eating,
            // otherwise idle time accumulates toward rest.
            if (_characterState==CharacterState.Idle && tempDragObj==null && !isInEnnemy)
            {
                if (eatObj && !isRest)
                {
                    _characterState = CharacterState.Eat;
                    animt.SetBool("IsEat", true);
                    photonView.RPC("OnAnimSet", PhotonTargets.All, (int)CharacterState.Eat);
                    eatTimer = 2.0f;
                    playerSound.EatSoundPlayOneShot();


                    // Faces the food horizontally and resyncs moveDirection so the next frame's
                    // LookRotation keeps that heading.
                    Vector3 eatPos = eatObj.transform.position;
                    eatPos.y = transform.position.y;
                    transform.LookAt(eatPos);
                    moveDirection = transform.TransformDirection(Vector3.forward);
                    transform.rotation = Quaternion.LookRotation(moveDirection);
                    
                }
                else
                {
                    restTime += Time.deltaTime;
                    // Every 8 idle seconds, the first time enters rest and later times heal; the
                    // sleep effect spawns on each of these ticks when enabled.
                    if (restTime >= 8.0f)
                    {
                        
                        if(!isRest)
                        {
                            isRest = true;

                            photonView.RPC("OnAnimSet", PhotonTargets.All, (int)CharacterState.Rest);
                            animt.SetBool("IsRest", true);
                        }
                        else
                        {
                            ps.EatHpHeal();
                        }
                        if (isSleepEffecter)
                        {
                            Instantiate(Resources.Load("Effect/SleepEffect"), transform.position + transform.forward * sleepPos.z + transform.right * sleepPos.x, Quaternion.identity);
                        }
                        restTime = 0.0f;
                    }
                }
            }
            else if(isRest)
            {
                restTime = 0.0f;
                isRest = false;
                animt.SetBool("IsRest", false);
                animt.SetBool("IsEat", false);
            }
            
            if ((_characterState == CharacterState.Eat) && !isInEnnemy)
            {
                eatTimer -= Time.deltaTime;
                // Food gone or a drag started: abort eating and reset the timers.
                if (eatObj==null || tempDragObj)
                {
                    _characterState = CharacterState.Idle;
                    animt.SetBool("IsEat", false);
                    eatTimer = 2.0f;
                    restTime = 0.0f;
                }
                else if (eatTimer <= 0.0f)
                {
                    // For a zombie, only one food type grants exp and points: grass food when the
                    // animal code is 99, other food otherwise. The non-matching case still calls
                    // GetPoint but discards its result.
                    if (ppc.isZombie)
                    {
                       
                        if (myAnimalCode == 99)
                        {
                            if (eatObj.GetComponent<EatObject>().isGrassEater)
                            {
                                ps.SetExpAndPoint(eatObj.GetComponent<EatObject>().GetPoint()); 
                            }
                            else
                            {
                                eatObj.GetComponent<EatObject>().GetPoint();
                            }
                        }
                        else
                        {
                            if (!eatObj.GetComponent<EatObject>().isGrassEater)
                            {
                                ps.SetExpAndPoint(eatObj.GetComponent<EatObject>().GetPoint());
                            }
                            else
                            {
                                eatObj.GetComponent<EatObject>().GetPoint();
                            }
                        }
                        
                    }
                    else
                    {
                        ps.SetExpAndPoint(eatObj.GetComponent<EatObject>().GetPoint());
                    }

                    ps.EatHpHeal();
                    eatTimer = 2.0f;
                    playerSound.EatSoundPlayOneShot();

                    // Stores the local time string of the last meal under a key per save slot.
                    ObscuredPrefs.SetString("babyEatTime"+GameManager.instans.slot, System.DateTime.Now.ToString());

                    // The counter stops at 999, because it is written only while the incremented
                    // value is under 1000.
                    int eatCount = ObscuredPrefs.GetInt("EatCount" + GameManager.instans.slot) + 1;
                    if (eatCount < 1000)
                    {
                        ObscuredPrefs.SetInt("EatCount" + GameManager.instans.slot, eatCount);
                    }
                }
            }
            else if((_characterState == CharacterState.Eat) && isInEnnemy)
            {
                _characterState = CharacterState.Idle;
                animt.SetBool("IsEat", false);
                eatTimer = 2.0f;
                restTime = 0.0f;
            }
        }

        // Landing clears carried air velocity and ends the jump once, notifying DidLand receivers.
        if (IsGrounded())
        {
            lastGroundedTime = Time.time;
            inAirVelocity = Vector3.zero;
            if (jumping)
            {
                jumping = false;
                SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);
            }
        }

        // Saved for the next frame's velocity measurement.
        lastPos = transform.position;
    }

    /// <summary>
    /// With a summon offer pending, the press accepts it; otherwise, once cooled down, it requests
    /// a team summon and restarts the cooldown.
    /// </summary>
    public void OnSummonBtn()
    {
        if(isSummonOn)
        {
            summonBtnSprite.color = Color.white;
            // Teleports to the summoning view, if it still exists, within the 4 s window that
            // SetSummon sets.
            PhotonView summoner = PhotonView.Find(summonViewId);
            if (summoner)
                transform.position = summoner.transform.position;
            isSummonOn = false;
            
            // The effect spawns at the position after any teleport.
            Instantiate(Resources.Load("Effect/PetSummon"), transform.position, Quaternion.identity);
        }
        else if(summonCoolTime<=summonCoolTimer)
        {
            ppc.TeamSummon();
            summonCoolTimer = 0f;
            summonBtnSprite.color = Color.white;
            
            // Capped at 9999 by writing only while the incremented value is under 10000.
            int summonCount = ObscuredPrefs.GetInt("SummonCount" + GameManager.instans.slot) + 1;
            if (summonCount < 10000)
            {
                ObscuredPrefs.SetInt("SummonCount" + GameManager.instans.slot, summonCount);
            }
        }
        
    }

    /// <summary>
    /// Records the summoning view and opens a 4 s acceptance window counted down in Update, with
    /// the button tinted red until it closes.
    /// </summary>
    public void SetSummon(int vId)
    {
        summonViewId = vId;
        isSummonOn = true;
        summonBtnSprite.color = Color.red;
        summonTimer = 4f;
    }

    public bool isBiteAnimal = true;
    public GameObject biteTarget;
    /// <summary>
    /// Networked jaw object while biting; its presence blocks self-movement, new attacks and the
    /// bite cooldown.
    /// </summary>
    public GameObject jawObj;
    /// <summary>
    /// Prefab name prefix under JawObjs; a slot number from 1 to 3 is appended.
    /// </summary>
    public string JawBiteName = "TestJaw";
    bool isBite = false;
    public float biteCoolTime;

    /// <summary>
    /// Returns false only when a bite starts; true means the target has no BiteCheck, or it refused
    /// the weight or had no free slot. It expects targetObj to be set and to have a parent.
    /// </summary>
    public bool OnBite()
    {
        
        biteTarget = targetObj.transform.parent.gameObject;
        
        BiteCheck bc = biteTarget.GetComponent<BiteCheck>();
        if (bc == null)
            return true;
        // The free slot picks the numbered jaw prefab, e.g. slot 2 with the default name loads
        // JawObjs/TestJaw2.
        int freeSlot = bc.CheckBlank();
        if (bc.CheckWeight(weight) && freeSlot > 0)
        {
            if (freeSlot == 1)
            {
                jawObj = PhotonNetwork.Instantiate("JawObjs/" + JawBiteName + 1.ToString(), transform.position, Quaternion.identity, 0);
            }
            else if (freeSlot == 2)
            {
                jawObj = PhotonNetwork.Instantiate("JawObjs/" + JawBiteName + 2.ToString(), transform.position, Quaternion.identity, 0);
            }
            else if (freeSlot == 3)
            {
                jawObj = PhotonNetwork.Instantiate("JawObjs/" + JawBiteName + 3.ToString(), transform.position, Quaternion.identity, 0);
            }
            // Hands the jaw the weight, target, damage and own view id, hides the skin on all
            // clients, and sets a 5 s cooldown that counts only after the jaw is gone.
            jawObj.GetComponent<JawSet>().OnMagnet(weight, biteTarget, ps.damage, photonView.viewID);
            isBite = true;
            photonView.RPC("SkindEnable", PhotonTargets.All, false);
            biteCoolTime = 5f;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Expects jawObj to be set; tells every client to drop the jaw, restores the skin, and
    /// restarts the 5 s bite cooldown. Clearing isBite first keeps Update's restore branch from
    /// firing again.
    /// </summary>
    public void OnUnBite()
    {
        isBite = false;
        jawObj.GetPhotonView().RPC("DownPlayer",PhotonTargets.All,null);
        photonView.RPC("SkindEnable", PhotonTargets.All, true);
        biteCoolTime = 5f;
    }

    /// <summary>
    /// Fires the per-state trigger and also holds the eat bool for Eat.
    /// </summary>
    public void SetTriggerStyleInt(int inState)
    {
        animt.SetTrigger("AnimT_" + inState);
        if (inState == (int)CharacterState.Eat)
        {
            animt.SetBool("IsEat", true);
        }
    }


    /// <summary>
    /// Every 2.5 s picks idle variant 0 or 1, since the integer Range excludes its upper bound,
    /// forcing 0 while dragging; loops for the object's lifetime.
    /// </summary>
    IEnumerator IdleRandom()
    {
        while (true)
        {
            yield return new WaitForSeconds(2.5f);
            int idleRandomNum = UnityEngine.Random.Range(0, 2);
            if (tempDragObj)
            {
                animt.SetInteger("IdleRandomNum", 0);
            }
            else
            {
                animt.SetInteger("IdleRandomNum", idleRandomNum);
            }
        }
        
    }

    
    /// <summary>
    /// False on press and true on release; OnAttack ends a bite only after release.
    /// </summary>
    bool isAttackReleased = false;

    /// <summary>
    /// Ignored during an attack or bite. One button handles three actions in priority order: drop a
    /// dragged ragdoll, pick up a nearby ragdoll when no target is selected, or attack. All share
    /// dragDelay as a 1.3 s cooldown.
    /// </summary>
    public void OnAttackButton()
    {
        
        if(_characterState==CharacterState.Attack || jawObj)
        {
            return;
        }
        
        isAttackReleased = false;
        if (_characterState != CharacterState.Hit && _characterState != CharacterState.Attack && _characterState != CharacterState.Skill)
        {
            if (tempDragObj)
            {
                if (dragDelay <= 0.0f)
                {
                    ppc.TaggetUnDragged(tempDragObj);
                    tempDragObj = null;
                    dragDelay = 1.3f;
                }
            }
            else if (dragObj && dragObj.CompareTag("Ragdoll") && targetObj == null && dragDelay <= 0.0f)
            {
                ppc.TaggetDragged(dragObj);
                tempDragObj = dragObj;
                dragDelay = 1.3f;
            }
            else if (dragDelay <= 0.0f)
            {
                _characterState = CharacterState.Attack;
                photonView.RPC("OnAnimSet", PhotonTargets.All, (int)CharacterState.Attack);
                restTime = 0;
                dragDelay = 1.3f;
                if (targetObj)
                {
                    Vector3 targetPos = targetObj.transform.position;
                    targetPos.y = transform.position.y;
                    transform.LookAt(targetPos);
                    moveDirection = transform.TransformDirection(
                        Vector3.forward);
                    transform.rotation = Quaternion.LookRotation(moveDirection);
                    

                    // Bites only when facing within 60° of the target's own facing, which, since
                    // the character just looked at the target, means approaching from behind; it
                    // also needs no active bite and an elapsed cooldown.
                    if (isBiteAnimal && Vector3.Angle(transform.forward, targetObj.transform.forward) <= 60.0f && jawObj==null && biteCoolTime<=0f)
                    {
                        OnBite();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts down in Update; the attack button acts only at or below zero, so the 1.5 start
    /// ignores presses right after spawn.
    /// </summary>
    public float dragDelay = 1.5f;

    /// <summary>
    /// Ragdoll being dragged; blocks eating, the skill, and random idle variants.
    /// </summary>
    public GameObject tempDragObj;
    
    /// <summary>
    /// Marks the button released and lets go of any bite.
    /// </summary>
    public void UpAttackBtn()
    {
        isAttackReleased = true;
        if(jawObj)
        {
            OnUnBite();
        }
    }

    


    /// <summary>
    /// Applies the attack to the target's PhotonView on every client. The damage comes from
    /// PlayerStat for the value MasterStatChecker returns for the target's animal code. While
    /// biting, it instead ends the bite once the button is up.
    /// </summary>
    public void OnAttack()
    {
        if (!isControllable)
            return;

        if (targetObj)
        {
            if (jawObj==null)
            {
                PhotonView pv = targetObj.transform.parent.GetComponent<PhotonView>();
                int animalCode = pv.GetComponentInChildren<TagChange>().AnimalCode;
                int masterNum = msc.OnCheckMaster(animalCode);
                pv.RPC("OnAttackDam", PhotonTargets.All, ps.GetDam(masterNum), photonView.viewID);
            }
            else if(isAttackReleased)
            {
                OnUnBite();
            }
            
        }
    }

    /// <summary>
    /// Returns to Idle after an attack unless a hit has taken over.
    /// </summary>
    public void OnAttackFinish()
    {
        if (!isControllable)
            return;
        if(_characterState!=CharacterState.Hit)
            _characterState = CharacterState.Idle;
    }
    

    public void OnPowerBtn()
    {
        OnSkillStart();
    }

    /// <summary>
    /// Ignored while dragging, on cooldown, or during hit, attack or skill; otherwise cancels
    /// eating and resting, restarts the cooldown, and hands off to PlayerSkill.
    /// </summary>
    public void OnSkillStart()
    {
        if (tempDragObj)
            return;
        if (skillcoolTimer < skillCool)
            return;
        if (_characterState != CharacterState.Hit && _characterState != CharacterState.Attack && _characterState != CharacterState.Skill)
        {
            animt.SetBool("IsEat", false);
            eatTimer = 2.0f;
            restTime = 0.0f;
            skillcoolTimer = 0f;
            pSkill.OnSkillInit();
            _characterState = CharacterState.Skill;

            
            // Usage counter capped at 9999, as with summons.
            int powerAttackCount = ObscuredPrefs.GetInt("PowerAttackCount" + GameManager.instans.slot) + 1;
            if (powerAttackCount < 10000)
            {
                ObscuredPrefs.SetInt("PowerAttackCount" + GameManager.instans.slot, powerAttackCount);
            }
        }
    }

    /// <summary>
    /// Sends skill damage, chosen the same way as attack damage, to every client's copy of the
    /// struck target.
    /// </summary>
    public void OnSkillDamageIn(GameObject skillTaget)
    {
        PhotonView pv = skillTaget.transform.parent.GetComponent<PhotonView>();
        int animalCode = pv.GetComponentInChildren<TagChange>().AnimalCode;
        int masterNum = msc.OnCheckMaster(animalCode);
        pv.RPC("OnSkillDam", PhotonTargets.All, ps.GetSkillDam(masterNum), photonView.viewID);
    }

    UISprite skillCoolSprite;

    /// <summary>
    /// Counts up and clamps at skillCool so the fill stays within 0..1; 3.5 s into a 7 s cooldown
    /// the sprite is half filled.
    /// </summary>
    private void SkillCoolTimeCheck()
    {
        skillcoolTimer += Time.deltaTime;
        if (skillcoolTimer >= skillCool)
        {
            skillcoolTimer = skillCool;
        }
        skillCoolSprite.fillAmount = skillcoolTimer / skillCool;
    }

    public void OnHit()
    {
        StartCoroutine(HitCorutine());
    }

    float hitTime = 0.8f;
    /// <summary>
    /// Interrupts rest and eating and holds Hit for hitTime seconds, then sets Idle regardless of
    /// any state set in between.
    /// </summary>
    IEnumerator HitCorutine()
    {
        _characterState = CharacterState.Hit;
        photonView.RPC("OnAnimSet", PhotonTargets.All, (int)CharacterState.Hit);
        animt.SetFloat("Speed", 0f);
        playerSound.HitSoundPlayOneShot();
        restTime = 0.0f;
        isRest = false;
        animt.SetBool("IsRest", false);
        animt.SetBool("IsEat", false);
        
        yield return new WaitForSeconds(hitTime);
        _characterState = CharacterState.Idle;
    }

    private float v = 0f;
    private float h = 0f;






    private CharacterController controller;
    /// <summary>
    /// True when the last controller.Move touched something below.
    /// </summary>
    public bool IsGrounded()
    {
        return (collisionFlags & CollisionFlags.CollidedBelow) != 0;
    }

    public float GetSpeed()
    {
        return moveSpeed;
    }

    public bool IsJumping()
    {
        return jumping;
    }
	
	public Vector3 GetDirection() {
        return moveDirection;
    }

    public bool IsMovingBackwards()
    {
        return movingBack;
    }
	
	public float GetLockCameraTimer() {
        return lockCameraTimer;
    }
	
	/// <summary>
	/// Reads the raw input axes directly, not the joystick, and compares their summed magnitudes
	/// with 0.5.
	/// </summary>
	public bool IsMoving() { 
        return Mathf.Abs(Input.GetAxisRaw("Vertical")) + Mathf.Abs(Input.GetAxisRaw("Horizontal")) > 0.5f;
    }
	
	public bool HasJumpReachedApex() {
        return jumpingReachedApex;
    }
	
	/// <summary>
	/// Stays true for groundedTimeout seconds after the last grounded frame.
	/// </summary>
	public bool IsGroundedWithTimeout() {
        return lastGroundedTime + groundedTimeout > Time.time;
    }
	
	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset; here it tags the
	/// object Player.
	/// </summary>
	public void Reset() {
        gameObject.tag = "Player";
    }	
}
