// Stand-in for NGUI's UIPlaySound: Play counts the plays in timesPlayed; no audio.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
    public int timesPlayed;

    public void Play()
    {
        timesPlayed++;
    }
}
