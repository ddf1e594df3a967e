// Stand-in for UnityEngine.Time: simulated time, advanced by the host one frame at a time.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)now; } }
        public static int frameCount { get; internal set; }
    }
}
