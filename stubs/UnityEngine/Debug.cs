// Stand-in for UnityEngine.Debug: logs to a list the host can read; draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static readonly List<string> log = new List<string>();

        public static void Log(object message) { log.Add(message?.ToString()); }
        public static void LogWarning(object message) { log.Add("Warning: " + message); }
        public static void LogError(object message) { log.Add("Error: " + message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
