using UnityEngine;

/// <summary>
/// Hides a body part and spawns a separate copy posed like the live skeleton.
/// </summary>
public class Dismember : MonoBehaviour {



    /// <summary>
    /// Index order is fixed: 0 head, 1 right arm, 2 left arm, 3 belly.
    /// </summary>
    public GameObject[] CurrentBodyParts;
    /// <summary>
    /// Uses the same order as CurrentBodyParts; belly has no separate copy, so only indices 0 to 2
    /// are read.
    /// </summary>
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
        BodyPart bp = bodypart;
        if(bodypart ==  BodyPart.Random)
        {
            // Integer Range excludes 4, so this yields Head, RightArm, LeftArm or Belly, never
            // Random or None.
            bp = (BodyPart)Random.Range(0, 4);
        }
        switch (bp)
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
        // Unity treats null or destroyed objects as false here; copies the body's current
        // materials onto the piece's first child renderer.
        if(member){   
            member.transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().materials = GetComponent<ChangeMaterials>().CurrentMaterial();

        }

    }
    /// <summary>
    /// Poses the spawned head to match the body's Neck, Head and CG Jaw bones.
    /// </summary>
    void HeadDismember(GameObject member)
    {
        Transform n1=null;
        Transform n2=null;
        Transform n3=null;

        // Takes the first MemberBone named Neck; without one, the FindChild below throws.
        foreach(MemberBone m in bones)
        {
            if(m.transform.name == "Neck")
            {
                n2 = m.transform;
                break;
            }
        }
        n1 = n2.FindChild("Head");
        n3 = n1.FindChild("CG Jaw");
        


                // The spawned piece must contain the same Neck/Head/CG Jaw chain; world position
                // and rotation are copied, so its root placement does not matter.
                member.transform.FindChild("Neck").position = n2.position;
                member.transform.FindChild("Neck").rotation = n2.rotation;

                member.transform.FindChild("Neck").transform.FindChild("Head").position = n1.position;
                member.transform.FindChild("Neck").transform.FindChild("Head").rotation = n1.rotation;

                member.transform.FindChild("Neck").transform.FindChild("Head").transform.FindChild("CG Jaw").position = n3.position;
                member.transform.FindChild("Neck").transform.FindChild("Head").transform.FindChild("CG Jaw").rotation = n3.rotation;
    }
    /// <summary>
    /// Same as HeadDismember for an arm; bone names carry an "L " or "R " prefix.
    /// </summary>
    void LimbDismember(GameObject member, BodyPart limb)
    {
        Transform n1 = null;
        Transform n2 = null;
        Transform n3 = null;
        string letterarm = "L ";
        if(limb == BodyPart.RightArm)
        {
            letterarm = "R ";
        }
        foreach (MemberBone m in bones)
        {
            if (m.transform.name == letterarm+"UpperArm")
            {
                n1 = m.transform;
                break;
            }
            Debug.Log(letterarm + "Forearm 111");
        }
        Debug.Log(letterarm + "Forearm");
        n2 = n1.FindChild(letterarm + "Forearm");
        n3 = n2.FindChild(letterarm+"Hand");


        // The piece must hold UpperArm, Forearm and Hand under the same prefix as the body.
        member.transform.FindChild(letterarm + "UpperArm").position = n1.position;
        member.transform.FindChild(letterarm + "UpperArm").rotation = n1.rotation;

        member.transform.FindChild(letterarm + "UpperArm").transform.FindChild(letterarm + "Forearm").position = n2.position;
        member.transform.FindChild(letterarm + "UpperArm").transform.FindChild(letterarm + "Forearm").rotation = n2.rotation;

        member.transform.FindChild(letterarm + "UpperArm").transform.FindChild(letterarm + "Forearm").transform.FindChild(letterarm+"Hand").position = n3.position;
        member.transform.FindChild(letterarm + "UpperArm").transform.FindChild(letterarm + "Forearm").transform.FindChild(letterarm + "Hand").rotation = n3.rotation;
    }
    /// <summary>
    /// Only restores the hidden parts on the body; spawned pieces are left as they are.
    /// </summary>
    public void FinishDeath()
    {
        foreach(GameObject part in CurrentBodyParts)
        {
            part.SetActive(true);
        }
    }
}
