// The host-facing class (not a Unity name): does what the Unity player does around the scripts.
// It steps frames in Unity's player-loop order, holds the screen, touches, keys and clicks, the
// data paths and the web root, and reports the scene asked for, the URLs opened and a quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerHost
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<Tuple<Object, float>> doomed = new List<Tuple<Object, float>>();
        static int building;
        static bool endOfFrame;

        /// <summary>Application.dataPath: a folder laid out like Unity's Assets/.</summary>
        public static string DataPath = "";
        public static string PersistentDataPath = "";
        /// <summary>Application.platform; Reset makes it LinuxPlayer again.</summary>
        public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
        /// <summary>Folder whose &lt;host&gt;/&lt;path&gt; files answer http(s) requests; null: no network.</summary>
        public static string WebRoot;
        /// <summary>Every scene asked for (a name, or a build index as its number), in order.</summary>
        public static readonly List<string> ScenesAsked = new List<string>();
        public static string SceneAsked { get { return ScenesAsked.LastOrDefault(); } }
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitAsked;
        /// <summary>What the scripts logged, and the exceptions they threw (the player logs them and goes on).</summary>
        public static readonly List<string> Log = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Clears every object, the clock, input, the platform and the reports; paths and PlayerPrefs stay.</summary>
        public static void Reset()
        {
            Objects.Clear(); behaviours.Clear(); running.Clear(); doomed.Clear(); Physics.touching.Clear();
            ScenesAsked.Clear(); OpenedUrls.Clear(); Log.Clear(); Errors.Clear(); QuitAsked = false; Platform = RuntimePlatform.LinuxPlayer;
            Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0;
            Input.Clear(); Input.touchesHeld.Clear();
            Screen.width = 1080; Screen.height = 1920;
        }

        /// <summary>Objects and fields set inside build get Awake and OnEnable only when it is done, as a scene loads.</summary>
        public static void BuildScene(Action build) { Deferred(build); }
        internal static void Deferred(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building == 0) foreach (var g in Objects.ToList()) if (g.activeInHierarchy && !g.awakened) Activate(g, true);
        }

        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
        /// <summary>The fingers down in the next frames (until set again).</summary>
        public static void SetTouches(params Touch[] touches) { Input.touchesHeld.Clear(); Input.touchesHeld.AddRange(touches); }
        /// <summary>A key pressed in the next frame (GetKeyDown and GetKey that frame).</summary>
        public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }
        public static void SetMousePosition(Vector2 position) { Input.mousePosition = position; }
        /// <summary>A tap at a GUI point (origin top left) in the next frame: GUI.Button sees it.</summary>
        public static void Tap(Vector2 guiPosition) { Input.tapNext = guiPosition; Input.mousePosition = new Vector2(guiPosition.x, Screen.height - guiPosition.y); }
        /// <summary>A click on an object: OnMouseDown on its active behaviours.</summary>
        public static void Click(GameObject target)
        {
            // Unity sends OnMouseDown only when a mouse press hits a collider on the object; this
            // calls it directly, with no collider or position check.
            foreach (var b in target.GetComponents<MonoBehaviour>()) if (b.isActiveAndEnabled) Call(b, "OnMouseDown");
        }

        public static void Step() { Step(1f / 60f); }
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // Real time moves only with the steps here, unlike Unity, where realtimeSinceStartup
            // follows the wall clock.
            Time.realtimeSinceStartup += deltaTime;
            Time.frameCount++;
            Input.BeginFrame();
            foreach (var b in Live()) if (!b.started) { b.started = true; var r = Call(b, "Start"); if (r is IEnumerator e) b.StartCoroutine(e); }
            // FixedUpdate and the physics pass run exactly once per Step, with Time.deltaTime at
            // the frame's step; Unity runs them zero or more times per frame at
            // Time.fixedDeltaTime and reports that value as deltaTime inside FixedUpdate.
            foreach (var b in Live()) Call(b, "FixedUpdate");
            Physics.Simulate();
            foreach (var b in Live()) Call(b, "Update");
            Tweens?.Invoke();
            foreach (var c in running.ToList()) if (!c.endOfFrame && c.Ready()) Resume(c);
            foreach (var b in Live()) Call(b, "LateUpdate");
            // OnGUI runs once per frame here, while Unity calls it once per GUI event, at least a
            // layout and a repaint pass each frame plus one per input event.
            foreach (var b in Live()) Call(b, "OnGUI");
            endOfFrame = true;
            foreach (var c in running.ToList()) if (c.endOfFrame) { c.endOfFrame = false; Resume(c); }
            endOfFrame = false;
            foreach (var d in doomed.ToList()) if (d.Item2 <= Time.time) { doomed.Remove(d); DestroyNow(d.Item1); }
            Input.EndFrame();
            running.RemoveAll(c => c.done);
        }
        public static void Run(float seconds) { Run(seconds, 1f / 60f); }
        public static void Run(float seconds, float deltaTime) { float end = Time.time + seconds - deltaTime / 2; while (Time.time < end) Step(deltaTime); }
        /// <summary>Steps until the condition holds, at most maxFrames; tells whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 10000, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Step(deltaTime); }
            return condition();
        }

        /// <summary>Hook for tween engines: called each frame after Update.</summary>
        public static event Action Tweens;

        static IEnumerable<MonoBehaviour> Live() { return behaviours.ToList().Where(b => Alive(b) && b.awoken && b.isActiveAndEnabled); }
        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        internal static void Register(GameObject g) { Objects.Add(g); }
        internal static void Adopt(Component c) { if (c is MonoBehaviour b) behaviours.Add(b); }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (c is MonoBehaviour b) behaviours.Add(b);
            if (building > 0 || !c.gameObject.activeInHierarchy) return;
            c.gameObject.awakened = true;
            if (c is MonoBehaviour mb) { Awaken(mb); if (mb.enabled && Alive(mb)) Call(mb, "OnEnable"); }
        }

        internal static void ActiveChanged(GameObject g, bool now)
        {
            if (building > 0) return;
            if (now) Activate(g, false); else Deactivate(g);
        }
        static void Activate(GameObject g, bool freshOnly)
        {
            if (!g.activeInHierarchy) return;
            g.awakened = true;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (!Alive(b) || freshOnly && b.awoken) continue;
                Awaken(b);
                if (b.enabled && Alive(b) && g.activeInHierarchy) Call(b, "OnEnable");
            }
            foreach (var c in g.transform.children.ToList()) if (c.gameObject.activeSelf) Activate(c.gameObject, freshOnly);
        }
        static void Deactivate(GameObject g)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
            {
                foreach (var c in b.coroutines) c.stopped = true;
                if (b.awoken && b.enabled) Call(b, "OnDisable");
            }
            foreach (var c in g.transform.children.ToList()) if (c.gameObject.activeSelf) Deactivate(c.gameObject);
        }
        static void Awaken(MonoBehaviour b) { if (b.awoken) return; b.awoken = true; Call(b, "Awake"); }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (!(b is MonoBehaviour mb)) return;
            // Enabling calls Awake and OnEnable, and disabling calls OnDisable, whatever the
            // object's active state; Unity makes these calls only while the GameObject is active
            // in the hierarchy.
            if (value) { Awaken(mb); Call(mb, "OnEnable"); } else if (mb.awoken) Call(mb, "OnDisable");
        }

        internal static void SwapTransform(GameObject g, RectTransform rt)
        {
            var old = g.transform;
            rt.gameObject = g;
            rt.localPosition = old.localPosition; rt.localRotation = old.localRotation; rt.localScale = old.localScale;
            rt.parentValue = old.parentValue;
            if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = rt;
            foreach (var c in old.children) { c.parentValue = rt; rt.children.Add(c); }
            g.components[0] = rt;
        }

        internal static void DestroyLater(Object o, float t) { doomed.Add(Tuple.Create(o, Time.time + t)); }
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            // Any other Object, a Transform included, is only flagged as destroyed; Unity refuses
            // to destroy a Transform and logs an error instead.
            if (o is GameObject g)
            {
                foreach (var c in g.transform.children.ToList()) DestroyNow(c.gameObject);
                bool active = g.activeInHierarchy;
                foreach (var c in g.components.ToList()) DestroyComponent(c, active);
                if (g.transform.parentValue != null) g.transform.parentValue.children.Remove(g.transform);
                g.destroyed = true;
                Objects.Remove(g);
            }
            else if (o is Component c && !(c is Transform))
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }
        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour b)
            {
                foreach (var r in b.coroutines) r.stopped = true;
                if (active && b.awoken && b.enabled) Call(b, "OnDisable");
                if (b.awoken) Call(b, "OnDestroy");
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        // ---- messages ----
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        internal static MethodInfo Find(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
                methods[key] = m;
            }
            return m;
        }
        internal static object Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m;
            if (args.Length == 0) m = Find(b.GetType(), name);
            else m = b.GetType().GetMethods(Serialization.All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
            if (m == null) return null;
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }
        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogException(e);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            owner.coroutines.Add(c);
            running.Add(c);
            Resume(c);
            return c;
        }
        static void Resume(Coroutine c)
        {
            c.wait = null;
            while (!c.stopped && c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); c.stopped = true; break; }
                if (!more) { c.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is WaitForEndOfFrame) { c.endOfFrame = true; if (endOfFrame) c.wait = new WaitFrame(Time.frameCount); return; }
                if (y is WaitForSeconds w) { c.wait = new WaitUntilTime(Time.time + w.seconds); return; }
                c.wait = y ?? new WaitFrame(Time.frameCount);
                if (y is YieldInstruction) return;
                c.wait = new WaitFrame(Time.frameCount);
                return;
            }
            c.done = true;
            c.owner.coroutines.Remove(c);
        }
        internal class WaitFrame { public int frame; public WaitFrame(int f) { frame = f; } }
        internal class WaitUntilTime { public float time; public WaitUntilTime(float t) { time = t; } }
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator routine;
        internal object wait;
        internal bool stopped, done, endOfFrame;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner; this.routine = routine; stack.Push(routine);
        }
        internal bool Runs(IEnumerator r) { return routine == r; }
        internal bool Ready()
        {
            if (stopped) { done = true; return false; }
            switch (wait)
            {
                case PlayerHost.WaitFrame f: return Time.frameCount > f.frame;
                case PlayerHost.WaitUntilTime t: return Time.time >= t.time;
                case Coroutine c: return c.done || c.stopped;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }
    }
}
