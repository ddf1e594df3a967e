/*
 * Caches Animator parameter name hashes in Awake so MonsterController can set parameters by
 * integer ID each frame instead of by string. Awake runs before Start and Update, so the IDs are
 * ready when MonsterController first uses them.
 */
using UnityEngine;

public class HashIDsMonsters : MonoBehaviour {

    [HideInInspector]
    public int jumpHash;

    [HideInInspector]
    public int runHash;

    [HideInInspector]
    public int walkHash;

    [HideInInspector]
    public int speedHash;

    [HideInInspector]
    public int horizontalHash;

    [HideInInspector]
    public int shiftHash;
    [HideInInspector]
    public int attackHash;
    [HideInInspector]
    public int trottingHash;
    [HideInInspector]
    public int deathHash;
    
    [HideInInspector]
    public int standHash;

    [HideInInspector]
    public int fowardHash;

    [HideInInspector]
    public int directionHitHash;
    [HideInInspector]
    public int injuredHash;
    [HideInInspector]
    public int stunnedHash;

    void Awake() {

        jumpHash = Animator.StringToHash("Jump");
        walkHash = Animator.StringToHash("Walk");
        runHash = Animator.StringToHash("Run");
        // The speed ID maps to the "Vertical" parameter, not to a parameter named after speed.
        speedHash = Animator.StringToHash("Vertical");
        horizontalHash = Animator.StringToHash("Horizontal");
        fowardHash = Animator.StringToHash("FowardPressed");
        shiftHash = Animator.StringToHash("Shift");
        deathHash = Animator.StringToHash("Death");
        standHash = Animator.StringToHash("Stand");
        attackHash = Animator.StringToHash("Attack");
        directionHitHash = Animator.StringToHash("DirectionHit");
        // The injured ID maps to the "Damaged" parameter.
        injuredHash = Animator.StringToHash("Damaged");
        stunnedHash = Animator.StringToHash("Stunned");
    }

}
