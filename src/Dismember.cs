/*
 * Severs one body part from the creature. OnDownParts hides the attached mesh for the chosen part.
 * For the head or an arm, it also spawns a loose copy, poses that copy's bones to match the live
 * skeleton, and gives it the body's current materials. Bones are the MemberBone components
 * collected in Start, so OnDownParts must run after Start. FinishDeath, called from DeathBehavior
 * when the death state exits, reactivates every attached part. Both arrays are indexed Head,
 * RightArm, LeftArm, with Belly at index 3 of CurrentBodyParts only.
 */
using UnityEngine;

public class Dismember : MonoBehaviour {



    public GameObject[] CurrentBodyParts;
    public GameObject[] SeparatedBodyParts;
    public BodyPart bodypart;

    MemberBone[] bones;

    GameObject member;

    public enum BodyPart{Head,RightArm,LeftArm,Belly,Random,None}


     void Start()
    {
        bones = transform.GetComponentsInChildren<MemberBone>();

    }
    public void OnDownParts()
    {
        BodyPart part = bodypart;
        if(bodypart ==  BodyPart.Random)
        {
            // Integer Random.Range excludes its maximum, so this yields 0–3: Head, RightArm,
            // LeftArm or Belly, never Random or None.
            part = (BodyPart)Random.Range(0, 4);
        }
        switch (part)
        {
            case BodyPart.Head:
                CurrentBodyParts[0].SetActive(false);
                member = Instantiate(SeparatedBodyParts[0]);
                HeadDismember(member);
                break;
            case BodyPart.RightArm:
                CurrentBodyParts[1].SetActive(false);
                member = Instantiate(SeparatedBodyParts[1]);
                LimbDismember(member,BodyPart.RightArm);
                break;
            case BodyPart.LeftArm:
                CurrentBodyParts[2].SetActive(false);
                member = Instantiate(SeparatedBodyParts[2]);
                LimbDismember(member, BodyPart.LeftArm);
                break;
            // Belly only hides the attached mesh; no separated copy is spawned.
            case BodyPart.Belly:
                CurrentBodyParts[3].SetActive(false);
                break;
            case BodyPart.Random:
                break;
            case BodyPart.None:
                break;
            default:
                break;
        }
        // Unity treats a null or destroyed GameObject as false here; the copy's first child is
        // expected to carry the SkinnedMeshRenderer.
        if(member){   
            member.transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().materials = GetComponent<ChangeMaterials>().CurrentMaterial();

        }

    }
    void HeadDismember(GameObject member)
    {
        Transform head=null;
        Transform neck=null;
        Transform jaw=null;

        // Only the neck is searched among the MemberBone objects; head and jaw are then found by
        // name as its direct children.
        foreach(MemberBone m in bones)
        {
            if(m.transform.name == "Neck")
            {
                neck = m.transform;
                break;
            }
        }
        head = neck.FindChild("Head");
        jaw = head.FindChild("CG Jaw");
        


                // Copying world position and rotation down the neck, head and jaw chain makes the
                // spawned head start exactly where the live one is.
                member.transform.FindChild("Neck").position = neck.position;
                member.transform.FindChild("Neck").rotation = neck.rotation;

                member.transform.FindChild("Neck").transform.FindChild("Head").position = head.position;
                member.transform.FindChild("Neck").transform.FindChild("Head").rotation = head.rotation;

                member.transform.FindChild("Neck").transform.FindChild("Head").transform.FindChild("CG Jaw").position = jaw.position;
                member.transform.FindChild("Neck").transform.FindChild("Head").transform.FindChild("CG Jaw").rotation = jaw.rotation;
    }
    void LimbDismember(GameObject member, BodyPart limb)
    {
        Transform upperArm = null;
        Transform forearm = null;
        Transform hand = null;
        // Bone names carry a side prefix, e.g. "R UpperArm" for the right arm and "L UpperArm"
        // otherwise.
        string sidePrefix = "L ";
        if(limb == BodyPart.RightArm)
        {
            sidePrefix = "R ";
        }
        foreach (MemberBone m in bones)
        {
            if (m.transform.name == sidePrefix+"UpperArm")
            {
                upperArm = m.transform;
                break;
            }
            Debug.Log(sidePrefix + "Forearm 111");
        }
        Debug.Log(sidePrefix + "Forearm");
        // Forearm and hand are direct children of the found upper arm, mirrored by the same chain
        // in the spawned limb.
        forearm = upperArm.FindChild(sidePrefix + "Forearm");
        hand = forearm.FindChild(sidePrefix+"Hand");


        member.transform.FindChild(sidePrefix + "UpperArm").position = upperArm.position;
        member.transform.FindChild(sidePrefix + "UpperArm").rotation = upperArm.rotation;

        member.transform.FindChild(sidePrefix + "UpperArm").transform.FindChild(sidePrefix + "Forearm").position = forearm.position;
        member.transform.FindChild(sidePrefix + "UpperArm").transform.FindChild(sidePrefix + "Forearm").rotation = forearm.rotation;

        member.transform.FindChild(sidePrefix + "UpperArm").transform.FindChild(sidePrefix + "Forearm").transform.FindChild(sidePrefix+"Hand").position = hand.position;
        member.transform.FindChild(sidePrefix + "UpperArm").transform.FindChild(sidePrefix + "Forearm").transform.FindChild(sidePrefix + "Hand").rotation = hand.rotation;
    }
    public void FinishDeath()
    {
        // Reactivates every entry regardless of which part was hidden.
        foreach(GameObject part in CurrentBodyParts)
        {
            part.SetActive(true);
        }
    }
}
