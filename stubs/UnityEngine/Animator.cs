// Stand-in for the Unity engine: Animator with parameters and speed. The host may give it clip
// events: for a parameter, a list of (seconds, method); when that trigger is set or that bool or
// float turns on, each event is sent after its time (scaled by speed) to the behaviours on the
// Animator's GameObject, as Unity's animation events are; a trigger drops the events still pending.
// A looping clip that the host gives its length repeats its events every length while its bool or
// float stays on, and stops when it turns off or when a trigger that the host names as leaving it is set.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        class Pending { public float left; public string method, parameter; }
        class Loop { public float length, left; public string[] endedBy; public bool on; }

        public float speed = 1;
        [System.NonSerialized] internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [System.NonSerialized] internal string lastTrigger;
        [System.NonSerialized] readonly List<Pending> pending = new List<Pending>();
        [System.NonSerialized] readonly Dictionary<string, Loop> loops = new Dictionary<string, Loop>();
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

        /// <summary>Marks the clip of a bool or float as looping, with its length and the triggers that leave it.</summary>
        public void AddClipLoop(string parameter, float length, params string[] endedBy)
        {
            loops[parameter] = new Loop { length = length, endedBy = endedBy };
        }

        void Queue(string parameter)
        {
            if (clipEvents.TryGetValue(parameter, out var list))
                foreach (var e in list) pending.Add(new Pending { left = e.seconds, method = e.method, parameter = parameter });
        }

        void Begin(string parameter)
        {
            Queue(parameter);
            if (loops.TryGetValue(parameter, out var loop)) { loop.on = true; loop.left = loop.length; }
        }

        void End(string parameter)
        {
            if (loops.TryGetValue(parameter, out var loop)) { loop.on = false; pending.RemoveAll(p => p.parameter == parameter); }
        }

        /// <summary>A trigger moves to another state: the events still pending from the clip before are dropped.</summary>
        public void SetTrigger(string name)
        {
            lastTrigger = name;
            pending.Clear();
            foreach (var loop in loops.Values) if (loop.endedBy.Contains(name)) loop.on = false;
            Begin(name);
        }

        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            parameters[name] = value;
            if (value && !was) Begin(name);
            else if (!value && was) End(name);
        }

        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }

        public void SetFloat(string name, float value)
        {
            float was = GetFloat(name);
            parameters[name] = value;
            if (value != 0 && was == 0) Begin(name);
            else if (value == 0 && was != 0) End(name);
        }

        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0; }

        internal override void Tick(float deltaTime)
        {
            if (!enabled) return;
            foreach (var loop in loops.Where(l => l.Value.on))
            {
                loop.Value.left -= deltaTime * speed;
                if (loop.Value.left > 1e-4f) continue;
                loop.Value.left += loop.Value.length;
                Queue(loop.Key);
            }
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
