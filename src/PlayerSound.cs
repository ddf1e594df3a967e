/*
 * Plays the player's action clips through one AudioSource; each method stops whatever is playing
 * first, so a new sound cuts off the previous one.
 */
using UnityEngine;

public class PlayerSound : MonoBehaviour 
{
    [HideInInspector]
    public AudioSource audioS;

    public AudioClip attackClip, SkillClip, hitClip, eatClip;

    public AudioClip[] listClips;

    void Awake()
    {
        audioS = GetComponent<AudioSource>();
    }

    public void AttackSoundPlayOneShot()
    {
        audioS.Stop();

        audioS.PlayOneShot(attackClip);
    }

    public void SkillSoundPlayOneShot()
    {
        audioS.Stop();

        // The skill clip is optional, and a missing one leaves silence.
        if (SkillClip)
        {
            audioS.PlayOneShot(SkillClip);
        }
    }

    public void HitSoundPlayOneShot()
    {
        audioS.Stop();

        audioS.PlayOneShot(hitClip);
    }

    public void EatSoundPlayOneShot()
    {
        audioS.Stop();

        audioS.PlayOneShot(eatClip);
    }

    public void ListSoundPlayOneShot(int soundIndex)
    {
        audioS.Stop();

        // soundIndex must be within listClips, and null entries are skipped.
        if (listClips[soundIndex] != null)
        {
            audioS.PlayOneShot(listClips[soundIndex]);
        }
    }
}
