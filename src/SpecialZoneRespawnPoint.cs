using UnityEngine;

public class SpecialZoneRespawnPoint : MonoBehaviour
{
    public bool isMeat = false;
    public bool isGrass = false;
    public bool isZombie = false;

	// Use this for initialization
    void Start()
    {
        // Only the first flag that is set is checked. Meat takes codes 20 to 89, grass takes codes
        // below 20, and the fallback takes codes 90 and above.
        if (isMeat)
        {
            if (TagManager.instans.MyAnimalCode < 90 && TagManager.instans.MyAnimalCode >= 20)
            {
                DemoRPGMovement.instance.spRespawnPos = transform;
            }
        }
        else if(isGrass)
        {
            if (TagManager.instans.MyAnimalCode < 20)
            {
                DemoRPGMovement.instance.spRespawnPos = transform;
            }
        }
        else if(TagManager.instans.MyAnimalCode>=90)
        {
            DemoRPGMovement.instance.spRespawnPos = transform;
        }
	}
}
