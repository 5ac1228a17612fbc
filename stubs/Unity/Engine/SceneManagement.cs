// Stand-in of the Unity engine: scenes, AsyncOperation, scene and prefab filling, Instantiate.
// No scene files: the host registers a builder per scene name with
//   SceneManager.RegisterScene(string name, Func<GameObject> build)
// and SceneManager.GetRootObjects() lists the live root objects (scene and DontDestroyOnLoad ones).
// A load runs at the end of the frame: Single mode destroys every root not kept by DontDestroyOnLoad,
// then the builder runs through SceneFiller.Build: objects made meanwhile stay inactive, every
// serialized field (public or [SerializeField]) still null is filled, then the scene is activated
// (Awake, OnEnable). Filling: a component type takes the component already on that object (a script
// type also one on an ancestor), else a new child GameObject named after the field carrying a new one
// (filled the same way, up to kMaxDepth); GameObject/Transform fields a new child; arrays and lists of
// those four elements, children named field0..field3; art (Sprite, Texture2D, AudioClip, Font,
// Material) a blank placeholder; UnityEvents a new event; strings "" and other arrays/lists empty.
// Abstract component types are filled only when a single concrete type fits. Prefabs from Resources
// are filled the same way.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Func<GameObject>> _builders = new Dictionary<string, Func<GameObject>>();
        private static readonly List<(string Name, LoadSceneMode Mode, AsyncOperation Op)> _pending = new List<(string Name, LoadSceneMode Mode, AsyncOperation Op)>();

        public static void RegisterScene(string name, Func<GameObject> build)
        {
            _builders[name] = build;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadSceneAsync(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // An unregistered name still gets an operation, which is set done after the error is
            // logged, where Unity's LoadSceneAsync gives null for a scene it can't load.
            var op = new AsyncOperation();
            _pending.Add((sceneName, mode, op));
            return op;
        }

        /// <summary>
        /// Unlike Unity, where GetRootObjects belongs to a Scene and covers that scene alone, this
        /// static call lists every live root, DontDestroyOnLoad ones included.
        /// </summary>
        public static GameObject[] GetRootObjects()
        {
            return PlayerLoop.Objects.FindAll(go => (object)go.transform._parent == null && !go._asset).ToArray();
        }

        internal static void ProcessLoads()
        {
            var loads = _pending.ToArray();
            _pending.Clear();
            foreach (var load in loads)
            {
                if (!_builders.TryGetValue(load.Name, out var build))
                    Debug.LogError("Scene '" + load.Name + "' couldn't be loaded because it has not been registered");
                else
                {
                    if (load.Mode == LoadSceneMode.Single)
                    {
                        foreach (var go in GetRootObjects())
                            if (!go._keep)
                                PlayerLoop.DestroyNow(go);
                        Time.LevelLoaded();
                    }
                    try
                    {
                        SceneFiller.Build(build);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                load.Op.isDone = true;
            }
        }

        internal static void Clear()
        {
            _pending.Clear();
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's AsyncOperation, this one has only isDone: no progress, completed event,
    /// priority or allowSceneActivation.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class SceneFiller
    {
        public const int kMaxDepth = 6;
        internal static int _active, _staging;
        private static int _depth;
        private static readonly List<GameObject> _staged = new List<GameObject>();
        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, Type> _concrete = new Dictionary<Type, Type>();
        private static List<Type> _types;
        private static int _assemblies;

        public static GameObject Build(Func<GameObject> build)
        {
            GameObject root = null;
            _active++;
            _staging++;
            try
            {
                root = build();
                if ((object)root != null)
                    Fill(root);
            }
            finally
            {
                _active--;
                _staging--;
                var staged = _staged.ToArray();
                _staged.Clear();
                foreach (var go in staged)
                    go._asset = false;
                foreach (var go in staged)
                    if ((object)go.transform._parent == null && go.activeInHierarchy)
                        PlayerLoop.ActivationChanged(go, true);
            }
            return root;
        }

        internal static void Staged(GameObject go)
        {
            if (_staging <= 0)
                return;
            go._asset = true;
            _staged.Add(go);
        }

        public static void Fill(GameObject root)
        {
            _active++;
            try
            {
                foreach (var c in root.GetComponentsInChildren<Component>(true))
                    if (!c._filled)
                        FillComponent(c);
            }
            finally
            {
                _active--;
            }
        }

        internal static void FillComponent(Component c)
        {
            c._filled = true;
            if (_depth >= kMaxDepth)
                return;
            _depth++;
            try
            {
                foreach (var f in Fields(c.GetType()))
                {
                    try
                    {
                        // Unity leaves an unassigned serialized reference null; here each such
                        // null field gets a made-up value wherever Make can build one, so code
                        // that checks for a missing reference finds one.
                        if (f.GetValue(c) == null && Make(f.FieldType, f.Name, c, true) is object v)
                            f.SetValue(c, v);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            finally
            {
                _depth--;
            }
        }

        private static object Make(Type t, string name, Component owner, bool single)
        {
            if (t == typeof(string))
                return "";
            if (t == typeof(GameObject))
                return Child(owner, name);
            if (typeof(Transform).IsAssignableFrom(t))
                return Child(owner, name).transform;
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (single)
                {
                    // In arrays and lists single is false, so each element becomes a new child
                    // even when the owner already has such a component.
                    for (var p = owner.transform; (object)p != null; p = t.Assembly == typeof(Object).Assembly ? null : p._parent)
                    {
                        var have = p._go.GetComponent(t);
                        if (have != null)
                            return have;
                    }
                }
                var ct = Concrete(t);
                if (ct == null)
                    return null;
                return Child(owner, name).AddComponent(ct);
            }
            if (typeof(Object).IsAssignableFrom(t))
                return Asset(t, name);
            if (typeof(UnityEventBase).IsAssignableFrom(t))
                return t.IsAbstract ? null : Activator.CreateInstance(t);
            var e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (e == null)
                return null;
            var items = new List<object>();
            for (int i = 0; typeof(Object).IsAssignableFrom(e) && i < 4; i++)
                items.Add(Make(e, name + i, owner, false));
            if (t.IsArray)
            {
                var a = Array.CreateInstance(e, items.Count);
                for (int i = 0; i < items.Count; i++)
                    a.SetValue(items[i], i);
                return a;
            }
            var l = (IList)Activator.CreateInstance(t);
            foreach (var x in items)
                l.Add(x);
            return l;
        }

        private static GameObject Child(Component owner, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            return go;
        }

        internal static Object Asset(Type t, string name)
        {
            if (t == typeof(Texture))
                t = typeof(Texture2D);
            if (t.IsAbstract || t == typeof(Object) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
                return null;
            try
            {
                var o = (Object)Activator.CreateInstance(t, true);
                o.name = name;
                return o;
            }
            catch (MissingMethodException)
            {
                return null;
            }
        }

        private static Type Concrete(Type t)
        {
            if (!t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour))
                return t;
            if (_concrete.TryGetValue(t, out var c))
                return c;
            var found = Types().FindAll(x => t.IsAssignableFrom(x) && !x.IsAbstract);
            return _concrete[t] = found.Count == 1 ? found[0] : null;
        }

        internal static List<Type> Types()
        {
            var asms = AppDomain.CurrentDomain.GetAssemblies();
            if (_types != null && asms.Length == _assemblies)
                return _types;
            _assemblies = asms.Length;
            _types = new List<Type>();
            _concrete.Clear();
            foreach (var a in asms)
            {
                var n = a.GetName().Name;
                if (a.IsDynamic || n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("xunit") || n == "netstandard" || n == "mscorlib")
                    continue;
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types;
                }
                foreach (var x in types)
                    if (x != null && typeof(Component).IsAssignableFrom(x) && !x.ContainsGenericParameters)
                        _types.Add(x);
            }
            return _types;
        }

        internal static FieldInfo[] Fields(Type type)
        {
            if (_fields.TryGetValue(type, out var r))
                return r;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                        list.Add(f);
            return _fields[type] = list.ToArray();
        }

        private static bool Serializable(Type t)
        {
            if (t.IsArray)
                return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t))
                return true;
            if (t.IsGenericType)
                return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            // Any struct counts here, while Unity serializes a custom struct only when it carries
            // [Serializable].
            return t.IsValueType || t == typeof(string) || t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }
    }

    internal static class Cloner
    {
        public static Object Clone(Object original)
        {
            var src = original as GameObject ?? (original as Component)?.gameObject;
            // Any other Object comes back as the original itself, while Unity's Instantiate copies
            // it, a ScriptableObject or Material for example.
            if ((object)src == null)
                return original;
            var map = new Dictionary<Object, Object>();
            int filling = SceneFiller._active, staging = SceneFiller._staging;
            SceneFiller._active = SceneFiller._staging = 0;
            var copy = Copy(src, map);
            copy.name = src.name + "(Clone)";
            SceneFiller._active = filling;
            SceneFiller._staging = staging;
            foreach (var pair in map)
                if (pair.Key is Component c)
                    CopyFields(c, (Component)pair.Value, map);
            SceneFiller.Staged(copy);
            if (copy.activeInHierarchy)
                PlayerLoop.ActivationChanged(copy, true);
            return map[original];
        }

        private static GameObject Copy(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { _asset = true, _active = src._active };
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src._components)
            {
                if (c is Transform)
                    continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n._filled = true;
                go.Attach(n);
                map[c] = n;
            }
            foreach (var t in src.transform._children)
                Copy(t._go, map).transform.SetParent(go.transform, false);
            go._asset = false;
            return go;
        }

        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                var fields = engine ? t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) : SceneFiller.Fields(t);
                foreach (var f in fields)
                {
                    if (f.DeclaringType != t || f.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    var v = f.GetValue(src);
                    if (v is UnityEventBase)
                        v = f.GetValue(dst) ?? Activator.CreateInstance(v.GetType());
                    else if (v is Object o)
                        v = map.TryGetValue(o, out var m) ? m : o;
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        var na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++)
                            if (na.GetValue(i) is Object e && map.TryGetValue(e, out var me))
                                na.SetValue(me, i);
                        v = na;
                    }
                    else if (v is IList l && v.GetType().IsGenericType && !(v is Array))
                    {
                        var nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var x in l)
                            nl.Add(x is Object e && map.TryGetValue(e, out var me) ? me : x);
                        v = nl;
                    }
                    f.SetValue(dst, v);
                }
            }
        }
    }
}
