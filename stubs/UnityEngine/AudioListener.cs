// Stand-in for UnityEngine.AudioListener: the volume only; plays nothing.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }
}
