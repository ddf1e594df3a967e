// Stand-in for UnityEngine.Input: keys, mouse, axes and buttons are set by the host; "Down" values last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static readonly HashSet<int> mouse = new HashSet<int>(), mouseDown = new HashSet<int>();
        static readonly HashSet<string> buttonsDown = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButton(int button) { return mouse.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return mouseDown.Contains(button); }
        public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
        /// <summary>
        /// An axis never set reads 0 here; Unity throws for an axis not set up.
        /// </summary>
        public static float GetAxisRaw(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
        /// <summary>
        /// Returns the raw value; Unity smooths GetAxis for keyboard and joystick axes.
        /// </summary>
        public static float GetAxis(string name) { return GetAxisRaw(name); }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held && keys.Add(key)) keysDown.Add(key);
            if (!held) keys.Remove(key);
        }

        public static void SetMouseButton(int button, bool held)
        {
            if (held && mouse.Add(button)) mouseDown.Add(button);
            if (!held) mouse.Remove(button);
        }

        public static void PressButton(string name) { buttonsDown.Add(name); }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseDown.Clear();
            buttonsDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            keys.Clear();
            mouse.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
