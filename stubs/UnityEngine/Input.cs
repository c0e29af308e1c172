// A plain stand-in for the Unity engine: virtual axes and buttons ("Horizontal", "Vertical", "A".."D")
// held or released by the host instead of a keyboard.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();

        /// <summary>The value last set, unsmoothed; 0 for a name never set.</summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        /// <summary>Held while its value is not 0.</summary>
        public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0f;
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);

        // Host-facing additions, not in Unity. Set between frames: a change from 0 to non-0 makes
        // GetButtonDown true, back to 0 makes GetButtonUp true, until the end of the next frame
        // (EngineLoop.Step calls NextFrame). A sign flip (-1 to 1) is neither a press nor a release.
        public static void SetAxis(string name, float value)
        {
            bool was = GetButton(name);
            axes[name] = value;
            if (value != 0f && !was) down.Add(name);
            if (value == 0f && was) up.Add(name);
        }

        public static void SetButton(string name, bool pressed) { SetAxis(name, pressed ? 1f : 0f); }

        /// <summary>Ends the one frame that Down and Up last.</summary>
        public static void NextFrame() { down.Clear(); up.Clear(); }

        /// <summary>Releases everything without any Up.</summary>
        public static void ResetAll() { axes.Clear(); NextFrame(); }
    }
}
