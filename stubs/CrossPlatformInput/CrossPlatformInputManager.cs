// Stand-in for Unity Standard Assets' CrossPlatformInputManager: reads the same axes and buttons as UnityEngine.Input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) { return Input.GetAxisRaw(name); }
        public static bool GetButtonDown(string name) { return Input.GetButtonDown(name); }
    }
}
