// Stand-in of the Unity engine: Application, Debug, PlayerPrefs, Resources, WWW, Input, Screen, Handheld.
// persistentDataPath is the folder named by HOB_DATA (default ./hob-data), read each time; HOB_OFFLINE=1
// makes the internet unreachable. The Resources and StreamingAssets folders are the ones next to the
// running assembly, else 002_HOB/Resources and 002_HOB/StreamingAssets above the current directory.
// PlayerPrefs live in playerprefs.json under persistentDataPath. WWW reads file:// URLs only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Application
    {
        /// <summary>
        /// Fixed values: Unity gives true for isEditor inside the editor, and false for isPlaying
        /// there outside play mode.
        /// </summary>
        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string persistentDataPath
        {
            get
            {
                var path = Path.GetFullPath(Environment.GetEnvironmentVariable("HOB_DATA") is string s && s.Length > 0 ? s : "hob-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Folder("StreamingAssets"); }
        }

        public static NetworkReachability internetReachability
        {
            get { return Environment.GetEnvironmentVariable("HOB_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static void OpenURL(string url)
        {
            // Only logs the URL, where Unity opens it in the browser or the matching app.
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            PlayerLoop.RequestQuit();
        }

        internal static string Folder(string name)
        {
            var path = Path.Combine(AppContext.BaseDirectory, name);
            if (Directory.Exists(path))
                return path;
            for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
            {
                var p = Path.Combine(d.FullName, "002_HOB", name);
                if (Directory.Exists(p))
                    return p;
            }
            return path;
        }
    }

    public static class Debug
    {
        private static void Write(string prefix, object message)
        {
            // Line breaks are folded into " | " so each message stays on one console line, where
            // Unity keeps multi-line messages as they are.
            Console.WriteLine(prefix + (message ?? "Null").ToString().Replace("\r", "").Replace("\n", " | "));
        }

        public static void Log(object message)
        {
            Write("", message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write("", string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        public static void LogException(Exception exception)
        {
            Write("Exception: ", exception);
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;
        private static string _file;

        private static Dictionary<string, string> Values
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (_values == null || file != _file)
                {
                    _file = file;
                    _values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Rewrites the whole file on every call, where Unity keeps changes in memory until
            // PlayerPrefs.Save or the application quits.
            File.WriteAllText(_file, JsonSerializer.Serialize(_values));
        }

        internal static void Clear()
        {
            _values = null;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// When a request of plain Object type finds neither a matching MonoBehaviour type nor a
        /// .txt, .json or .bytes file under Resources, it gets a blank AudioClip named after the
        /// last path segment, where Unity returns null for a missing asset.
        /// </summary>
        private static Object Load(string path, Type type)
        {
            var key = type.FullName + ":" + path;
            if (_cache.TryGetValue(key, out var o) && o)
                return o;
            var last = path.Substring(path.LastIndexOf('/') + 1);
            var prefab = type.IsAssignableFrom(typeof(GameObject)) ? PrefabType(path, last) : null;
            if (prefab != null)
                o = Prefab(prefab, last);
            else if (type.IsAssignableFrom(typeof(TextAsset)) && Text(path) is string file)
                o = new TextAsset(File.ReadAllBytes(file)) { name = last };
            else if (type == typeof(Object))
                o = new AudioClip { name = last };
            else if (!typeof(TextAsset).IsAssignableFrom(type))
                o = SceneFiller.Asset(type, last);
            if (o != null)
                _cache[key] = o;
            return o;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Frees nothing and is done at once, where Unity unloads unused assets in the
            // background.
            return new AsyncOperation { isDone = true };
        }

        internal static void Clear()
        {
            _cache.Clear();
        }

        private static string Text(string path)
        {
            var root = Application.Folder("Resources");
            foreach (var ext in new[] { ".txt", ".json", ".bytes" })
                if (File.Exists(Path.Combine(root, path + ext)))
                    return Path.Combine(root, path + ext);
            return null;
        }

        private static string Short(string name)
        {
            name = name.Replace("Controller", "");
            return name.EndsWith("View") ? name.Substring(0, name.Length - 4) : name;
        }

        private static Type PrefabType(string path, string last)
        {
            Type best = null;
            foreach (var t in SceneFiller.Types())
            {
                if (!t.IsSubclassOf(typeof(MonoBehaviour)) || t.IsAbstract || Short(t.Name) != last)
                    continue;
                var ns = t.Namespace ?? "";
                int i = ns.LastIndexOf("UI.", StringComparison.Ordinal);
                ns = i < 0 ? ns : ns.Substring(i + 3);
                if (best == null || (ns.Replace("." + last, "") + "." + last).Replace(".", "/") == path)
                    best = t;
            }
            return best;
        }

        private static GameObject Prefab(Type type, string name)
        {
            int staging = SceneFiller._staging;
            SceneFiller._staging = 0;
            SceneFiller._active++;
            try
            {
                var go = new GameObject(name) { _asset = true };
                go.AddComponent(type);
                return go;
            }
            finally
            {
                SceneFiller._active--;
                SceneFiller._staging = staging;
            }
        }
    }

    public sealed class WWW : IDisposable
    {
        private byte[] _bytes;

        public WWW(string url)
        {
            if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                error = "Network access is not available: " + url;
                return;
            }
            var path = url.Substring(7);
            while (path.StartsWith("//"))
                path = path.Substring(1);
            if (!File.Exists(path))
                path = Uri.UnescapeDataString(path);
            // Reads the file during the constructor, where Unity's WWW downloads in the background
            // and is finished only once isDone is true.
            try
            {
                _bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public string error { get; private set; }

        public byte[] bytes
        {
            get { return _bytes ?? new byte[0]; }
        }

        public static string EscapeURL(string s)
        {
            return System.Net.WebUtility.UrlEncode(s);
        }

        public void Dispose()
        {
        }
    }

    public sealed class WWWForm
    {
        private readonly Dictionary<string, string> _fields = new Dictionary<string, string>();

        public void AddField(string fieldName, string value)
        {
            _fields[fieldName] = value;
        }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            // Always false, so no key press is ever seen, unlike Unity, which reports the key
            // pressed in this frame.
            return false;
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed at 720 by 1280, where Unity reports the real screen or window size.
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Handheld.Vibrate");
        }
    }
}
