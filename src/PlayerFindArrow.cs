/*
 * Turns an arrow to point toward a target chosen through PlayerFindManager, but only on the local
 * player's own object. Other clients hide the arrow and disable this script. Destroying the
 * owner's copy clears the manager's target.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class PlayerFindArrow : MonoBehaviour
{
    public Transform targetTr;
    public GameObject arrowObj;

    public float distR = 3.0f;
    /// <summary>
    /// Hides Component.transform with a reference cached in Awake. Code that reads transform
    /// through this type gets this field.
    /// </summary>
    [HideInInspector]
    public Transform transform;
    bool isMine;

    void Awake()
    {
        transform = GetComponent<Transform>();
        // Moves the arrow distR units along its own up axis, once at startup.
        arrowObj.transform.Translate(0f, distR, 0f);
    }

    void Start()
    {
        // The ownership check uses the parent's PhotonView, so this object must be a child of a
        // networked object.
        if (!transform.parent.GetComponent<PhotonView>().isMine)
        {
            arrowObj.SetActive(false);
            this.enabled = false;
        }
            
        else
            isMine = true;
    }

    void OnDestroy()
    {
        if (isMine)
        {
            PlayerFindManager.instance.tVid = -1;
            PlayerFindManager.instance.targetTr = null;
        }
    }

    void Update()
    {
        if (targetTr)
        {
            arrowObj.SetActive(true);

            Vector3 targetPos = targetTr.position;
            // Setting the target to this object's height keeps the rotation to turning around the
            // vertical axis.
            targetPos.y = this.transform.position.y;
            Vector3 dir = targetPos - transform.position;
            Vector3 rot = Quaternion.LookRotation(dir).eulerAngles;
            transform.rotation = Quaternion.Euler(rot);
        }

        else arrowObj.SetActive(false);
    }

    /// <summary>
    /// Copies the manager's current target once. Later changes there need another call.
    /// </summary>
    public void SetArrowTarget()
    {
        targetTr = PlayerFindManager.instance.targetTr;
    }
}
