/*
 * Drives a player-controlled creature. Update reads input, switches walk or run with keys 1 and 2,
 * smooths speed and direction, and writes them to the Animator through HashIDsMonsters.
 * FixedUpdate raises the collider with the animation's JumpCurve, keeps the body aligned to the
 * ground at a set height, and turns it with torque. Tired is shared with IdleBehavior, which
 * increments it on each idle entry.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class MonsterController : MonoBehaviour {
    private Animator anim;
    private Rigidbody monsterRigidBody;
    private BoxCollider MonsterCollider;
    private HashIDsMonsters hashs;
    private float speed;
    private float direction;
    private bool running;
    private bool walking = true;
    private bool Jump;
    private bool ShiftK;
    private bool Injured;
    private bool stand = true;
    private float horizontal;
    private float vertical;
    private float jumpingCurve;
    private bool attack;
    private bool Stun;
    private float MaxSpeed = 1;
    private bool fowardPressed;

    public float TurnSpeed = 0.6f;
    public float maxAngularDrag = 30;
    public float minAngularDrag;

    public float Height = 1; //Heigth Character

    float currentdistance;

    public bool AutoStop;
    [HideInInspector]
    public int Tired;

    Vector3 ColliderCenter;



	void Start () {
        anim = GetComponent<Animator>();
        hashs = GetComponent<HashIDsMonsters>();
        MonsterCollider = GetComponent<BoxCollider>();
        monsterRigidBody = GetComponent<Rigidbody>();
        ColliderCenter = MonsterCollider.center;

        monsterRigidBody.drag = 5;
        monsterRigidBody.angularDrag = 25;
    }
    void getButtons()
    {
        fowardPressed = Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow);
        horizontal = CrossPlatformInputManager.GetAxis("Horizontal");
        vertical = CrossPlatformInputManager.GetAxis("Vertical");
        ShiftK = Input.GetKey(KeyCode.LeftShift);
        Injured = Input.GetKey(KeyCode.H);
        attack = Input.GetMouseButton(0);
        Jump = CrossPlatformInputManager.GetButtonDown("Jump");
        Stun = Input.GetMouseButton(2);
    }
    void LinkingAnimator(Animator anim_)
    {
        // The Vertical parameter is input scaled by smoothed speed: full forward (1) with speed
        // settled at 2 gives 2, so the blend tree separates walk from run.
        anim_.SetFloat(hashs.speedHash, vertical*speed);
        anim_.SetFloat(hashs.horizontalHash, direction);
        anim_.SetBool(hashs.shiftHash, ShiftK);

        anim_.SetBool(hashs.walkHash, walking);
        anim_.SetBool(hashs.runHash, running);
        anim_.SetBool(hashs.standHash, stand);
        anim_.SetBool(hashs.jumpHash, Jump);
        anim_.SetBool(hashs.attackHash, attack);
        anim_.SetBool(hashs.fowardHash, fowardPressed);

        anim_.SetBool(hashs.injuredHash, Injured);
        anim_.SetBool(hashs.injuredHash, Injured);
        anim_.SetBool(hashs.stunnedHash, Stun);

        if (Input.GetKeyDown(KeyCode.K))
        {
            anim_.SetTrigger(hashs.deathHash);
        }
    }
    void TurnAmount()
    {


        // Clamps angular drag to the range minAngularDrag to maxAngularDrag; with field defaults
        // (0 and 30) the 25 set in Start is kept.
        if (monsterRigidBody.angularDrag < minAngularDrag)
        {
            monsterRigidBody.angularDrag = minAngularDrag;
        }
        if (monsterRigidBody.angularDrag > maxAngularDrag)
        {

            monsterRigidBody.angularDrag = maxAngularDrag;
        }
        // Steering is mirrored when backing up, so pressing right while reversing turns the other
        // way; dividing by Time.deltaTime scales the torque up for short steps.
        if (vertical >= 0)
        {
            monsterRigidBody.AddTorque(transform.up * horizontal * TurnSpeed / 2 / Time.deltaTime);
        }
        else
        {
            monsterRigidBody.AddTorque(transform.up * -horizontal * TurnSpeed / 2 / Time.deltaTime);

        }

    }
    void FixPosition()
    {
        RaycastHit hit;

        // Casts up to 100 units down from the collider center; currentdistance keeps its previous
        // value when nothing is hit.
        if (Physics.Raycast(MonsterCollider.bounds.center, -transform.up, out hit, 100))
        {
            currentdistance = Vector3.Distance(MonsterCollider.bounds.center, hit.point);

        }
        Quaternion TargetRotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;

        transform.rotation = Quaternion.Lerp(transform.rotation, TargetRotation, Time.deltaTime * 5);

        // Example: Height 1 and JumpCurve 0.5 give a target of 2; from 1.6 the gap is 0.4, and
        // with a 0.02 s step the Lerp factor 0.4 lifts the body 0.16.
        float TargetDistance = Height + anim.GetFloat("JumpCurve") * 2;
        if (currentdistance != TargetDistance)
        {
            float distance = TargetDistance - currentdistance;
            transform.position = Vector3.Lerp(transform.position, transform.position + new Vector3(0, distance, 0), Time.deltaTime * 20);
        }
    }
    void JumpingCollider()
    {
        // Shifts the collider up by twice JumpCurve, the same offset FixPosition adds to the
        // ground height, so the collider follows the jump.
        MonsterCollider.center = ColliderCenter + new Vector3(0, anim.GetFloat("JumpCurve") * 2, 0);
    }
    bool isJumping()
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Jump"))
        {
            return true;
        }
        return false;
    }
    void VisualRays()
    {
        Debug.DrawRay(MonsterCollider.bounds.center, -transform.up * 2, Color.blue);
        Debug.DrawRay(transform.position, transform.forward * 2, Color.red);
    }
    void CheckFowardObstaclesNotJumpable()
    {
        RaycastHit hit;


        // Probes 5 units ahead from 1.5 units above the pivot; an obstacle under 3 units away ends
        // run mode and sets MaxSpeed back to 1.
        if (running && Physics.Raycast(transform.position + new Vector3(0, 1.5f, 0), transform.forward, out hit, 5) && running)
        {
            if (hit.distance < 3)
            {
                running = false;
                stand = true;
                MaxSpeed = 1;
            }
        }
    }
    void FixedUpdate()
    {
        JumpingCollider();
        FixPosition();
        TurnAmount();




    }
    void Update () {

        if (AutoStop)
        {
            CheckFowardObstaclesNotJumpable();
        }
        getButtons();


        if( horizontal !=0 || vertical !=0)
        {
            stand = false;
        }
        else
        {
            stand = true;
        }
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            MaxSpeed = 1;
            walking = true;
            running = false;
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            MaxSpeed = 2;
            walking = false;
            running = true;
        }
        // Each frame closes deltaTime×2 of the gap, about 3.3% at 60 fps, so a switch from 1 to 2
        // takes roughly 1.5 s to get 95% there.
        speed = Mathf.Lerp(speed, MaxSpeed, Time.deltaTime * 2);
        direction = Mathf.Lerp(direction, horizontal, Time.deltaTime * 8);

        LinkingAnimator(anim);
        // Leaving IdleBlend resets the idle counter and the "Random" choice, so IdleBehavior's
        // count to 5 starts over.
        if(!anim.GetCurrentAnimatorStateInfo(0).IsName("IdleBlend"))
        {
            Tired = 0;
            anim.SetInteger("Random", 0);
        }


    }
  

}
