/*
 * Sets the tag and layer of a networked character's child so the local player, teammates, enemies
 * and zombies can be told apart. Monsters are left as they are; the local player is tagged MY
 * unless isChampMap is set and gets camera setup while alive, and remote players take a tag from
 * TagManager by AnimalCode, which the zombie, isChampMap and isDieObj steps then rewrite in that
 * order.
 */
using UnityEngine;

public class TagChange : MonoBehaviour {


    public bool isMonster;
    public int AnimalCode;

    public Vector2 camDist;
    public float camOffset = 2;
    public bool isDie;
    public bool isChampMap;

	public GameObject parentObj;

	public bool isDieObj;
    public bool isZombie;
    void Awake()
    {
        parentObj = transform.parent.gameObject;
    }

	// Use this for initialization
	void Start () {

        if (isMonster) return;
        //자신이면
        if (transform.parent.GetComponent<PhotonView>().isMine)
        {
            if (!isChampMap)
            {
                gameObject.tag = "MY";//->MyPlayer
            }

            if (!isZombie)
            {
                gameObject.layer = LayerMask.NameToLayer(gameObject.tag);
            }
            else
            {
                gameObject.layer = LayerMask.NameToLayer("ZMY");//->ZMY
            }

            if (!isDie)
            {
                SetCamOption();
            }
        }
        else
        {
            gameObject.tag = TagManager.instans.TagCheck(AnimalCode);
            if (!isZombie)
            {
                gameObject.layer = LayerMask.NameToLayer(gameObject.tag);
            }
           
            else
            {
                // The layer comes from the tag before renaming: EN gives layer ZEN, then the tag
                // also becomes ZEN.
                gameObject.layer = LayerMask.NameToLayer("Z"+gameObject.tag);
                if (gameObject.CompareTag("EN"))
                {
                    gameObject.tag = "ZEN";
                    
                }
            }
            // Runs after the zombie step, so a ZEN tag is not turned into MO here.
            if (isChampMap)
            {
                if (gameObject.CompareTag("EN"))
                {
                    gameObject.tag = "MO";
                }else if (gameObject.CompareTag("TE"))
                {
                    gameObject.tag = "Untagged";
                }
            }

            // Checked last, so it only clears EN tags left by the steps above.
            if (isDieObj)
            {
                if (gameObject.CompareTag("EN"))
                {
                    gameObject.tag = "Untagged";
                }
            }
        }
	}

    public void SetCamOption()
    {
        // Writes this character's camera distance and offset into the shared DemoRPGMovement
        // before retargeting.
        DemoRPGMovement.instance.camDist = camDist;
        DemoRPGMovement.instance.camOffset = camOffset;
        DemoRPGMovement.instance.OnCamPlayerTarget();
    }
    GameObject[] FindTeam()
    {
        return GameObject.FindGameObjectsWithTag("TE");
    }
}
