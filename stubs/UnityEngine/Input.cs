// Stand-in for the Unity engine: Time and Input. The host feeds the held buttons and axis values
// for each frame. Written from the callers in src/.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return 1f / 60f; } }
        public static float smoothDeltaTime { get { return 1f / 60f; } }
        public static float maximumDeltaTime { get { return 1f / 3f; } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), last = new HashSet<string>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The host's input for the next frame: buttons held and axis values.</summary>
        public static void SetHeld(IEnumerable<string> buttons, Dictionary<string, float> axisValues)
        {
            last = held;
            held = new HashSet<string>(buttons);
            axes = new Dictionary<string, float>(axisValues);
        }

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0; }
        public static bool GetButtonDown(string buttonName) { return held.Contains(buttonName) && !last.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return !held.Contains(buttonName) && last.Contains(buttonName); }
    }
}
