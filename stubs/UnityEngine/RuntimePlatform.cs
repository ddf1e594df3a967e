// Stand-in for UnityEngine.RuntimePlatform.
namespace UnityEngine
{
    /// <summary>
    /// Numeric values differ from Unity's.
    /// </summary>
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
}
