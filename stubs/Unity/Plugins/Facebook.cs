// Stand-in of the Facebook plug-in (Facebook.Unity): a plain local sign-in service whose users and friends come from
// stubs/Unity/facebook.json. Callbacks come on the next frame, as the real service answers later.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        bool Cancelled { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    /// <summary>
    /// This AccessToken holds only UserId and Permissions; the SDK's token also carries the token
    /// string and expiry times.
    /// </summary>
    public class AccessToken
    {
        internal AccessToken(string userId, IEnumerable<string> permissions)
        {
            UserId = userId;
            Permissions = permissions;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; }
        public IEnumerable<string> Permissions { get; }
    }

    internal sealed class FBResult : IGraphResult, ILoginResult, IAppRequestResult, IShareResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
    }

    public static class FB
    {
        private static Dictionary<string, Dictionary<string, object>> _users;
        private static string _userId;
        private static readonly List<Dictionary<string, object>> _requests = new List<Dictionary<string, object>>();

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete = null)
        {
            Load();
            IsInitialized = true;
            Debug.Log("FB.Init, user " + _userId);
            PluginCallback.NextFrame(() => onInitComplete?.Invoke());
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log("FB.LogOut");
        }

        /// <summary>
        /// No Graph API request is made: the query is answered from the local users, and only when
        /// signed in; otherwise the result has an Error and an empty ResultDictionary.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, WWWForm formData = null)
        {
            var answer = IsLoggedIn ? Answer(query, method) : null;
            Debug.Log("FB.API " + method + " " + query + (answer == null ? ": error" : ""));
            Reply(callback, new FBResult { ResultDictionary = answer ?? new Dictionary<string, object>(), Error = answer == null ? "Unsupported request: " + query : null });
        }

        /// <summary>
        /// No request dialog opens: the request is kept in memory and later shows up under a
        /// recipient's apprequests edge in API.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            var id = Guid.NewGuid().ToString("N");
            var ids = (to ?? Enumerable.Empty<string>()).Cast<object>().ToList();
            _requests.Add(Dict("id", id, "data", data, "message", message, "from", Dict("id", _userId), "to", ids));
            Debug.Log("FB.AppRequest '" + title + "' to " + string.Join(",", ids) + ": " + message);
            Reply(callback, new FBResult { ResultDictionary = Dict("request", id, "to", ids) });
        }

        /// <summary>
        /// No share dialog opens and nothing is posted; the callback gets a made-up postId and is
        /// never Cancelled.
        /// </summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Debug.Log("FB.ShareLink " + contentURL + " '" + contentTitle + "': " + contentDescription);
            Reply(callback, new FBResult { ResultDictionary = Dict("postId", _userId + "_" + Guid.NewGuid().ToString("N")) });
        }

        /// <summary>
        /// No login dialog appears: every requested permission is granted at once and added to
        /// those of the current token, so a login is never Cancelled.
        /// </summary>
        private static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Load();
            var result = new FBResult { ResultDictionary = new Dictionary<string, object>(), Error = _userId == null ? "no user in facebook.json" : null };
            if (_userId != null)
            {
                var granted = new HashSet<string>(AccessToken.CurrentAccessToken?.Permissions ?? Enumerable.Empty<string>());
                granted.UnionWith(permissions ?? Enumerable.Empty<string>());
                AccessToken.CurrentAccessToken = result.AccessToken = new AccessToken(_userId, granted.ToList());
                result.ResultDictionary["user_id"] = _userId;
                Debug.Log("FB login " + _userId + ": " + string.Join(",", granted));
            }
            Reply(callback, result);
        }

        private static void Reply<T>(FacebookDelegate<T> callback, T result) where T : IResult
        {
            if (callback != null)
            {
                PluginCallback.NextFrame(() => callback(result));
            }
        }

        private static Dictionary<string, object> Answer(string query, HttpMethod method)
        {
            var parts = query.Split('?');
            var path = parts[0].Trim('/').Split('/');
            var id = path[0] == "me" ? _userId : path[0];
            // Every DELETE answers success, whatever the path names.
            if (method == HttpMethod.DELETE)
            {
                return Dict("success", true);
            }
            if (path.Length > 1)
            {
                if (path[1] == "apprequests")
                {
                    return Dict("data", _requests.Where(r => ((List<object>)r["to"]).Contains(id)).Cast<object>().ToList());
                }
                // A POST to any edge answers a fresh id, while a GET to an edge other than
                // apprequests gives null, so API reports it unsupported.
                return method == HttpMethod.POST ? Dict("id", id + "_" + Guid.NewGuid().ToString("N")) : null;
            }
            if (!_users.TryGetValue(id, out var user))
            {
                return null;
            }
            var result = Dict("id", id);
            foreach (var field in Fields(parts.Length > 1 ? parts[1] : ""))
            {
                if (field == "friends" || field == "invitable_friends")
                {
                    result[field] = Dict("data", Friends(user, field == "friends"));
                }
                else if (field == "picture")
                {
                    result[field] = Picture(user);
                }
                else if (user.TryGetValue(field, out var value))
                {
                    result[field] = value;
                }
            }
            return result;
        }

        /// <summary>
        /// invitable_friends lists friends whose player flag is false and friends those whose flag
        /// is true; a friend without the flag or missing from the file is left out.
        /// </summary>
        private static List<object> Friends(Dictionary<string, object> user, bool players)
        {
            return (user.TryGetValue("friends", out var ids) ? (List<object>)ids : new List<object>())
                .Select(f => _users.TryGetValue((string)f, out var u) ? u : null)
                .Where(u => u != null && u.TryGetValue("player", out var p) && (bool)p == players)
                .Select(u => (object)Dict("id", u["id"], "name", u["name"], "picture", Picture(u)))
                .ToList();
        }

        private static Dictionary<string, object> Picture(Dictionary<string, object> user)
        {
            return Dict("data", Dict("url", user["picture"], "is_silhouette", false));
        }

        private static IEnumerable<string> Fields(string queryString)
        {
            var fields = queryString.Split('&').Select(p => p.Split('=')).Where(p => p[0] == "fields" && p.Length > 1).Select(p => p[1]).FirstOrDefault() ?? "name";
            int depth = 0, start = 0;
            for (int i = 0; i <= fields.Length; i++)
            {
                if (i == fields.Length || (fields[i] == ',' && depth == 0))
                {
                    yield return fields.Substring(start, i - start).Split('.', '(')[0];
                    start = i + 1;
                }
                else if (fields[i] == '(')
                {
                    depth++;
                }
                else if (fields[i] == ')')
                {
                    depth--;
                }
            }
        }

        private static Dictionary<string, object> Dict(params object[] pairs)
        {
            var dict = new Dictionary<string, object>();
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                dict[(string)pairs[i]] = pairs[i + 1];
            }
            return dict;
        }

        internal static void Clear()
        {
            _users = null;
            _userId = null;
            AccessToken.CurrentAccessToken = null;
        }

        private static void Load()
        {
            if (_users != null)
            {
                return;
            }
            _users = new Dictionary<string, Dictionary<string, object>>();
            var file = new[] { AppContext.BaseDirectory, Environment.CurrentDirectory }
                .SelectMany(s => Ancestors(new DirectoryInfo(s)))
                .SelectMany(d => new[] { Path.Combine(d.FullName, "facebook.json"), Path.Combine(d.FullName, "stubs", "Unity", "facebook.json") })
                .FirstOrDefault(File.Exists);
            if (file == null)
            {
                Debug.LogWarning("facebook.json not found");
                return;
            }
            var dir = Path.GetDirectoryName(file).Replace('\\', '/');
            using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                foreach (Dictionary<string, object> user in (List<object>)((Dictionary<string, object>)ToObject(doc.RootElement, dir))["users"])
                {
                    _users[(string)user["id"]] = user;
                    _userId = _userId ?? (string)user["id"];
                }
            }
            var wanted = Environment.GetEnvironmentVariable("HOB_FB_USER");
            if (!string.IsNullOrEmpty(wanted) && _users.ContainsKey(wanted))
            {
                _userId = wanted;
            }
        }

        private static IEnumerable<DirectoryInfo> Ancestors(DirectoryInfo dir)
        {
            for (; dir != null; dir = dir.Parent)
            {
                yield return dir;
            }
        }

        private static object ToObject(JsonElement e, string dir)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    return e.EnumerateObject().ToDictionary(p => p.Name, p => ToObject(p.Value, dir));
                case JsonValueKind.Array:
                    return e.EnumerateArray().Select(v => ToObject(v, dir)).ToList();
                case JsonValueKind.String:
                    return e.GetString().Replace("{stubs}", dir);
                case JsonValueKind.Number:
                    return e.TryGetInt64(out var l) ? l : (object)e.GetDouble();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return e.GetBoolean();
                default:
                    return null;
            }
        }
    }
}
