// A plain stand-in for the Unity engine: virtual axes and buttons held or released by the host instead of a keyboard.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0f;
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);

        // Host-facing, not in Unity. A sign flip (-1 to 1) is neither a press nor a release.
        public static void SetAxis(string name, float value)
        {
            bool was = GetButton(name);
            axes[name] = value;
            if (value != 0f && !was) down.Add(name);
            if (value == 0f && was) up.Add(name);
        }

        public static void SetButton(string name, bool pressed) { SetAxis(name, pressed ? 1f : 0f); }

        public static void NextFrame() { down.Clear(); up.Clear(); }

        public static void ResetAll() { axes.Clear(); NextFrame(); }
    }
}
