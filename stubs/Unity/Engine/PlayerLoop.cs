// Stand-in of the Unity engine: the player loop, Time, coroutines and Invoke.
// The host calls PlayerLoop.Frame() for each frame: Start of new scripts, Update, coroutines and Invoke
// timers, LateUpdate, WaitForEndOfFrame coroutines, pending Destroy calls, pending scene loads.
// FixedStep > 0 advances the clock by that many seconds a frame, else real elapsed time is used.
// Application.Quit sends OnApplicationQuit and sets Quit (the host stops); Pause(bool) sends
// OnApplicationPause; Reset() destroys every object and clears the stand-in's state (registered
// scenes are kept), for a fresh player in the same process.
// Unity messages are found by name at any visibility, walking up the class hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public static float FixedStep;
        internal static int FrameCount { get; private set; }
        public static bool Quit { get; internal set; }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _routines = new List<Coroutine>();
        private static readonly List<Invocation> _invokes = new List<Invocation>();
        private static readonly List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> _methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        internal static readonly Stopwatch Watch = Stopwatch.StartNew();
        private static double _last;

        private sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Name;
            public float Time, Rate;
            public bool Done;
        }

        public static void Frame()
        {
            double now = Watch.Elapsed.TotalSeconds;
            float dt = FixedStep > 0 ? FixedStep : (float)Math.Min(now - _last, 1.0 / 3);
            _last = now;
            FrameCount++;
            Time.Advance(dt);
            var all = Behaviours.ToArray();
            foreach (var b in all)
            {
                if (b._started || !b._awoken || !b.isActiveAndEnabled)
                    continue;
                b._started = true;
                var start = Find(b.GetType(), "Start");
                if (start != null && Call(b, start, null) is IEnumerator e)
                    b.StartCoroutine(e);
            }
            // No FixedUpdate or physics step runs in this frame loop, unlike Unity, which calls
            // FixedUpdate on its own fixed timestep.
            foreach (var b in all)
                if (b._started && b.isActiveAndEnabled)
                    Send(b, "Update");
            RunRoutines(false);
            foreach (var inv in _invokes.ToArray())
            {
                if (inv.Done || Time.time < inv.Time)
                    continue;
                if (inv.Owner._destroyed)
                    inv.Done = true;
                else
                {
                    inv.Done = inv.Rate < 0;
                    inv.Time += Math.Max(inv.Rate, 0.0001f);
                    if (!Send(inv.Owner, inv.Name))
                        Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Name + " couldn't be called.");
                }
            }
            _invokes.RemoveAll(i => i.Done);
            foreach (var b in all)
                if (b._started && b.isActiveAndEnabled)
                    Send(b, "LateUpdate");
            RunRoutines(true);
            foreach (var d in _destroys.ToArray())
            {
                if (d.Value > Time.time)
                    continue;
                _destroys.Remove(d);
                DestroyNow(d.Key);
            }
            SceneManager.ProcessLoads();
        }

        public static void Pause(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
        }

        internal static void RequestQuit()
        {
            if (Quit)
                return;
            Broadcast("OnApplicationQuit", null);
            Quit = true;
        }

        public static void Reset()
        {
            Quit = true;
            for (int i = 0; i < 5 && Objects.Count > 0; i++)
                foreach (var go in Objects.ToArray())
                    if ((object)go.transform._parent == null)
                        DestroyNow(go);
            Objects.Clear();
            Behaviours.Clear();
            _routines.Clear();
            _invokes.Clear();
            _destroys.Clear();
            SceneManager.Clear();
            Resources.Clear();
            PlayerPrefs.Clear();
            Time.Clear();
            Facebook.Unity.FB.Clear();
            FrameCount = 0;
            _last = Watch.Elapsed.TotalSeconds;
            Quit = false;
        }

        private static void Broadcast(string message, object arg)
        {
            foreach (var b in Behaviours.ToArray())
                if (b._awoken && !b._destroyed && b.gameObject.activeInHierarchy)
                    Send(b, message, arg);
        }

        private static MethodInfo Find(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            if (_methods.TryGetValue(key, out var m))
                return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (x.Name == name && x.GetParameters().Length <= 1 && !x.ContainsGenericParameters)
                    {
                        m = x;
                        break;
                    }
            return _methods[key] = m;
        }

        internal static bool Send(MonoBehaviour b, string message, object arg = null)
        {
            var m = Find(b.GetType(), message);
            if (m != null)
                Call(b, m, arg);
            return m != null;
        }

        private static object Call(MonoBehaviour b, MethodInfo m, object arg)
        {
            int filling = SceneFiller._active, staging = SceneFiller._staging;
            SceneFiller._active = SceneFiller._staging = 0;
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
                return null;
            }
            finally
            {
                SceneFiller._active = filling;
                SceneFiller._staging = staging;
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            b._awoken = true;
            Send(b, "Awake");
            if (b.isActiveAndEnabled)
                Send(b, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (var c in go._components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b._destroyed || go.activeInHierarchy != active)
                    continue;
                if (active)
                {
                    if (!b._awoken)
                        Wake(b);
                    else if (b.enabled)
                        Send(b, "OnEnable");
                }
                else if (b._awoken)
                {
                    if (b.enabled)
                        Send(b, "OnDisable");
                    StopCoroutines(b, null);
                }
            }
            foreach (var t in go.transform._children.ToArray())
                if (t._go._active)
                    ActivationChanged(t._go, active);
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (!Object.IsNull(obj))
                _destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
                return;
            // A Transform passed here is skipped without a message, while Unity logs an error and
            // refuses to destroy it.
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                Kill(go, active);
                go.transform._parent?._children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                KillComponent(c, c._go.activeInHierarchy);
                c._go._components.Remove(c);
            }
            else if (!(obj is Component))
                obj._destroyed = true;
        }

        private static void Kill(GameObject go, bool active)
        {
            active = active && go._active;
            foreach (var c in go._components.ToArray())
                KillComponent(c, active);
            foreach (var t in go.transform._children.ToArray())
                Kill(t._go, active);
            go._destroyed = true;
            Objects.Remove(go);
        }

        private static void KillComponent(Component c, bool active)
        {
            if (c._destroyed)
                return;
            if (c is MonoBehaviour b)
            {
                if (b._awoken)
                {
                    if (active && b.enabled)
                        Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                Behaviours.Remove(b);
            }
            c._destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { _owner = owner, _root = routine };
            c._stack.Push(routine);
            _routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in _routines)
                if (c._owner == owner && (routine == null || c._root == routine))
                    c._done = true;
        }

        private static void RunRoutines(bool endOfFrame)
        {
            foreach (var c in _routines.ToArray())
            {
                if (c._done)
                    continue;
                if (c._owner._destroyed)
                    c._done = true;
                else if (endOfFrame ? c._wait is WaitForEndOfFrame : !(c._wait is WaitForEndOfFrame) && FrameCount > c._frame && Ready(c))
                    Step(c);
            }
            _routines.RemoveAll(c => c._done);
        }

        private static bool Ready(Coroutine c)
        {
            switch (c._wait)
            {
                case WaitForSeconds w:
                    return Time.time >= c._until;
                case Coroutine o:
                    return o._done;
                case AsyncOperation a:
                    return a.isDone;
                default:
                    return true;
            }
        }

        private static void Step(Coroutine c)
        {
            while (!c._done)
            {
                var top = c._stack.Peek();
                bool more;
                int filling = SceneFiller._active, staging = SceneFiller._staging;
                SceneFiller._active = SceneFiller._staging = 0;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c._done = true;
                    return;
                }
                finally
                {
                    SceneFiller._active = filling;
                    SceneFiller._staging = staging;
                }
                if (!more)
                {
                    c._stack.Pop();
                    c._done = c._stack.Count == 0;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested)
                {
                    c._stack.Push(nested);
                    continue;
                }
                c._wait = y;
                c._frame = FrameCount;
                if (y is WaitForSeconds w)
                    c._until = Time.time + w._seconds;
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            _invokes.Add(new Invocation { Owner = owner, Name = name, Time = Time.time + time, Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (var i in _invokes)
                if (i.Owner == owner && (name == null || i.Name == name))
                    i.Done = true;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _root;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal object _wait;
        internal float _until;
        internal int _frame;
        internal bool _done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public static class Time
    {
        private static float _levelLoad;

        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale { get; set; } = 1f;

        public static float timeSinceLevelLoad
        {
            get { return time - _levelLoad; }
        }

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void LevelLoaded()
        {
            _levelLoad = time;
        }

        internal static void Clear()
        {
            _levelLoad = 0;
            deltaTime = 0;
            time = 0;
            timeScale = 1f;
        }
    }
}
