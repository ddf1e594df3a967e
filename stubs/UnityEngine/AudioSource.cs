// Stand-in for UnityEngine.AudioSource: records the clips it was asked to play; plays no sound.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
        public void Stop() { }
    }
}
