// Stand-in for the Unity engine: Animator with parameters and speed. The host may give it clip
// events: for a parameter, a list of (seconds, method); when that trigger is set or that bool or
// float turns on, each event is sent after its time (scaled by speed) to the behaviours on the
// Animator's GameObject, as Unity's animation events are; a trigger drops the events still pending.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        class Pending { public float left; public string method; }

        public float speed = 1;
        [System.NonSerialized] internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [System.NonSerialized] internal string lastTrigger;
        [System.NonSerialized] readonly List<Pending> pending = new List<Pending>();
        /// <summary>Set by the host: the clip events started by each parameter.</summary>
        public Dictionary<string, List<(float seconds, string method)>> clipEvents = new Dictionary<string, List<(float, string)>>();

        /// <summary>What the host shows: the last trigger, bools that are on and floats that are not 0.</summary>
        internal IEnumerable<string> Shown()
        {
            if (lastTrigger != null) yield return "trigger " + lastTrigger;
            foreach (var p in parameters)
                if (p.Value is bool b ? b : p.Value is float f && f != 0)
                    yield return p.Value is float v ? p.Key + "=" + v.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) : p.Key;
        }

        public void AddClipEvent(string parameter, float seconds, string method)
        {
            if (!clipEvents.TryGetValue(parameter, out var list)) clipEvents[parameter] = list = new List<(float, string)>();
            list.Add((seconds, method));
        }

        void Begin(string parameter)
        {
            if (clipEvents.TryGetValue(parameter, out var list))
                foreach (var e in list) pending.Add(new Pending { left = e.seconds, method = e.method });
        }

        /// <summary>A trigger moves to another state: the events still pending from the clip before are dropped.</summary>
        public void SetTrigger(string name) { lastTrigger = name; pending.Clear(); Begin(name); }

        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            parameters[name] = value;
            if (value && !was) Begin(name);
        }

        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }

        public void SetFloat(string name, float value)
        {
            float was = GetFloat(name);
            parameters[name] = value;
            if (value != 0 && was == 0) Begin(name);
        }

        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0; }

        internal override void Tick(float deltaTime)
        {
            if (!enabled) return;
            foreach (var p in pending.ToList())
            {
                p.left -= deltaTime * speed;
                if (p.left > 1e-4f) continue;
                pending.Remove(p);
                foreach (var m in gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (m && gameObject.activeInHierarchy) Engine.Call(m, p.method);
            }
        }
    }
}
