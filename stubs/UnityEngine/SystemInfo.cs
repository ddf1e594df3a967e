// Stand-in for UnityEngine.SystemInfo.
namespace UnityEngine
{
    public static class SystemInfo
    {
        /// <summary>
        /// Fixed and writable, unlike Unity's per-device read-only value.
        /// </summary>
        public static string deviceUniqueIdentifier = "device-0001";
    }
}
