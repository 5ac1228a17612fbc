/*
 * Wraps Unity Ads in a singleton. Init starts the SDK with the game id on platforms that support
 * ads, and ReInit repeats that on demand. ShowAds plays the PlacementId placement and passes the
 * resulting ShowResult to the caller's callback.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SyroLio.Core;

public class AdsManager : MonoSingleton<AdsManager>
{
    string gameId = "YOUR_UNITY_ADS_GAME_ID";
    public string PlacementId = "video";

    /// <summary>
    /// isReady asks only about PlacementId, while isReadyTo asks about the default placement.
    /// </summary>
    public bool isReady { get => Advertisement.IsReady(PlacementId); }
    public bool isReadyTo { get => Advertisement.IsReady(); }

    protected override void Init()
    {
        base.Init();
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(gameId);
        }
    }

    public void ReInit()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(gameId);
        }
    }

    public void ShowAds(System.Action<ShowResult> callback)
    {
        Debug.LogError("SHOW");
        ShowOptions options = new ShowOptions();
        options.resultCallback = callback;
        Advertisement.Show(PlacementId, options);
    }
}
