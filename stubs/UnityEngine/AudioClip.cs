// Stand-in for UnityEngine.AudioClip: a named sound asset with no data.
namespace UnityEngine
{
    public class AudioClip : Object { }
}
