// Stand-in for the Unity engine: the host side. It keeps the objects, sends the messages, runs the
// frame loop and loads scenes from the builders that the host (example/) registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Example")]

namespace UnityEngine
{
    public static class Engine
    {
        internal class Timer { public MonoBehaviour target; public string method; public float at; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Timer> invokes = new List<Timer>();
        internal static bool inEndOfFrame;
        static int deferDepth;
        static readonly Dictionary<string, int> sceneIndexes = new Dictionary<string, int>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static int pendingScene = -1;
        internal static float pendingSceneAt;

        /// <summary>Set by Application.Quit: the host ends the run after the frame.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Exceptions that a message, coroutine or event threw and that were logged, as Unity does.</summary>
        public static int Errors { get; private set; }
        /// <summary>Names of shaders included in the build (Shader.Find finds only these).</summary>
        public static readonly HashSet<string> IncludedShaders = new HashSet<string>();
        public static string ActiveScene { get; private set; }

        public static void RegisterScene(string name, int buildIndex, Action builder)
        {
            sceneIndexes[name] = buildIndex;
            builders[buildIndex] = builder;
        }

        internal static int SceneIndex(string name) { return sceneIndexes.TryGetValue(name, out var i) ? i : -1; }
        internal static bool HasScene(int index) { return builders.ContainsKey(index); }

        /// <summary>Clears every object, timer and static engine state (a fresh run).</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) DestroyNow(go);
            objects.Clear(); pendingDestroy.Clear(); invokes.Clear(); touching.Clear();
            sceneIndexes.Clear(); builders.Clear(); IncludedShaders.Clear();
            pendingScene = -1; QuitRequested = false; Errors = 0; deferDepth = 0; ActiveScene = null;
            Time.frameCount = 0; Time.time = 0;
            Input.SetHeld(new string[0], new Dictionary<string, float>());
            Input.SetHeld(new string[0], new Dictionary<string, float>());
            EventSystems.EventSystem.current = null;
            Screen.Reset();
        }

        /// <summary>Loads a scene now: every object not kept is destroyed, then the builder runs.</summary>
        public static void LoadScene(int index)
        {
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList()) DestroyNow(go);
            ActiveScene = sceneIndexes.First(p => p.Value == index).Key;
            Console.WriteLine("scene loaded: " + ActiveScene);
            deferDepth++;
            try { builders[index](); }
            finally { deferDepth--; }
            foreach (var go in objects.ToList())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToList()) Wake(c);
        }

        public static void LoadScene(string name) { LoadScene(sceneIndexes[name]); }

        /// <summary>One frame of 1/60 s.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            // Time advances by a fixed 1/60 s per frame here, whatever real time has passed; in
            // Unity, deltaTime follows the measured length of each frame.
            Time.time = Time.frameCount * Time.deltaTime;

            foreach (var b in Live().Where(b => !b.started).ToList())
                if (b.live && !b.started) { b.started = true; Send(b, "Start"); }

            // Trigger pairs are found once per frame, between Start and Update; Unity reports
            // triggers from its fixed physics steps instead, which can run zero or several times
            // in one frame.
            Triggers();

            foreach (var b in Live().Where(b => b.started).ToList())
                if (b.live) Send(b, "Update");

            foreach (var co in Routines().Where(c => !c.endOfFrame).ToList())
                if (!co.done && co.resumeFrame <= Time.frameCount && Time.time + 1e-4 >= co.resumeTime) Run(co);

            foreach (var t in invokes.Where(t => t.at <= Time.time + 1e-4).ToList())
            {
                invokes.Remove(t);
                if (t.target && t.target.gameObject.activeInHierarchy) Call(t.target, t.method);
            }

            foreach (var go in objects.Where(g => g.activeInHierarchy).ToList())
                foreach (var c in go.components.ToList())
                    if (!c.destroyed) Guard(() => c.Tick(Time.deltaTime));

            foreach (var b in Live().Where(b => b.started).ToList())
                if (b.live) Send(b, "LateUpdate");

            inEndOfFrame = true;
            foreach (var co in Routines().Where(c => c.endOfFrame).ToList())
                if (!co.done && co.resumeFrame <= Time.frameCount) Run(co);
            inEndOfFrame = false;

            foreach (var o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();

            if (pendingScene >= 0 && Time.time + 1e-4 >= pendingSceneAt)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        static IEnumerable<Behaviour> Live()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.live);
        }

        static IEnumerable<Coroutine> Routines()
        {
            return objects.SelectMany(g => g.components).OfType<MonoBehaviour>().SelectMany(m => m.coroutines);
        }

        static void Run(Coroutine co) { Guard(co.Step); }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Errors++;
            var frame = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Console.WriteLine(e.GetType().Name + ": " + e.Message + (frame != null ? " (" + frame + ")" : ""));
        }

        #region Messages
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The most derived method of that name, private ones included.</summary>
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }

        internal static void Send(Component target, string message, object arg = null)
        {
            if (!(target is MonoBehaviour)) return;
            var m = Find(target.GetType(), message);
            if (m == null) return;
            var args = m.GetParameters().Length == 1 ? new[] { arg } : null;
            // The return value is dropped, so a message such as Start declared as an IEnumerator
            // only builds its iterator here and its body never runs; Unity starts such a message
            // as a coroutine.
            Guard(() => m.Invoke(target, args));
        }

        /// <summary>Calls a method by name, as Invoke and animation events do.</summary>
        internal static void Call(Component target, string method, object arg = null)
        {
            Send(target, method, arg);
        }

        internal static void Wake(Component c)
        {
            if (deferDepth > 0 || c.destroyed || !c.gameObject.activeInHierarchy) return;
            var b = c as Behaviour;
            if (b == null) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.live && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                b.OnEngineEnable();
                Send(b, "OnEnable");
            }
        }

        internal static void WakeTree(GameObject root)
        {
            foreach (var go in root.transform.SelfAndDescendants().ToList())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToList()) Wake(c);
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.live) return;
            b.live = false;
            b.OnEngineDisable();
            Send(b, "OnDisable");
        }

        /// <summary>A GameObject left the hierarchy's active part: its behaviours stop and its coroutines end.</summary>
        internal static void Sleep(GameObject go)
        {
            foreach (var c in go.components.ToList())
            {
                if (c is Behaviour b) Disable(b);
                if (c is MonoBehaviour m) m.StopAllCoroutines();
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var g in go.transform.SelfAndDescendants().Reverse().ToList())
                {
                    foreach (var c in g.components.ToList()) DestroyComponent(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.DetachFromParent();
            }
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.owner.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                Disable(b);
                if (c is MonoBehaviour m) m.StopAllCoroutines();
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }
        #endregion

        #region Physics
        internal static IEnumerable<Collider> Colliders()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled);
        }

        /// <summary>Enter, Stay and Exit for overlapping pairs where one is a trigger and one side has a Rigidbody.</summary>
        static void Triggers()
        {
            var all = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    Rigidbody ra = a.GetComponentInParent<Rigidbody>(), rb = b.GetComponentInParent<Rigidbody>();
                    // Colliders of one rigidbody are one body and do not touch each other.
                    if ((ra == null && rb == null) || ra == rb) continue;
                    // Overlap is judged only on the colliders' axis-aligned bounds, so two shapes
                    // whose boxes meet but whose surfaces do not still count as touching here,
                    // unlike Unity, which tests the actual shapes.
                    if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            var before = touching;
            touching = now;
            foreach (var p in now) Notify(p, before.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in before.Where(p => !now.Contains(p)))
                if (p.Item1 && p.Item2 && p.Item1.enabled && p.Item2.enabled && p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy)
                    Notify(p, "OnTriggerExit");
        }

        static void Notify((Collider a, Collider b) p, string message)
        {
            foreach (var m in p.a.gameObject.components.OfType<MonoBehaviour>().ToList()) if (p.a && p.b) Send(m, message, p.b);
            foreach (var m in p.b.gameObject.components.OfType<MonoBehaviour>().ToList()) if (p.a && p.b) Send(m, message, p.a);
        }
        #endregion

        #region Instantiate
        internal static Object Clone(Object original)
        {
            // Only a GameObject or a Component can be cloned here; any other Object fails this
            // cast with an exception, while Unity's Instantiate also copies other objects such as
            // assets.
            var go = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            deferDepth++;
            GameObject copy;
            try
            {
                copy = CloneTree(go, null, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
            finally { deferDepth--; }
            copy.name = go.name + "(Clone)";
            if (deferDepth == 0) WakeTree(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject go, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(go.name) { tag = go.tag, layer = go.layer };
            map[go] = copy;
            map[go.transform] = copy.transform;
            if (!go.activeSelf) copy.SetActive(false);
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.transform.localPosition = go.transform.localPosition;
            copy.transform.localRotation = go.transform.localRotation;
            copy.transform.localScale = go.transform.localScale;
            foreach (var c in go.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.Attach(copy);
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in go.transform.Children().ToList()) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field is copied unless it is NonSerialized or a delegate,
                    // private ones included; Unity's Instantiate copies only serialized fields
                    // (public or marked SerializeField), so a private field without that mark
                    // keeps its initial value there.
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other reference, such as a Dictionary or a plain class instance, ends up shared
            // between the original and the copy here; Unity does not copy a Dictionary at all, so
            // the clone keeps its own initial value.
            return value;
        }
        #endregion
    }
}
