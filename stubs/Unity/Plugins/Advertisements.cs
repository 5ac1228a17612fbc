// Stand-in of the Unity Ads plug-in (UnityEngine.Advertisements): a plain ad service, ready after Initialize; Show answers Finished on the next frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool _initialized;

        /// <summary>
        /// Always true here, while Unity Ads reports false on platforms it can't serve.
        /// </summary>
        public static bool isSupported
        {
            get { return true; }
        }

        public static void Initialize(string gameId)
        {
            _initialized = true;
            Debug.Log("Advertisement.Initialize " + gameId);
        }

        public static bool IsReady()
        {
            return _initialized;
        }

        public static bool IsReady(string placementId)
        {
            return _initialized;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            var result = _initialized ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("Advertisement.Show " + placementId + ": " + result);
            PluginCallback.NextFrame(() => options?.resultCallback?.Invoke(result));
        }
    }
}
