// Stand-in of the Google Play Games plug-in: a local platform whose sign-in succeeds and which records and logs what it is given.
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    /// <summary>
    /// Ignores the configuration, which the plug-in applies to the instance it creates.
    /// </summary>
    public sealed class PlayGamesPlatform : Local
    {
        private static PlayGamesPlatform _instance;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return _instance ?? (_instance = new PlayGamesPlatform()); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            _instance = _instance ?? new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>
        /// Only logs, where the plug-in shows that leaderboard.
        /// </summary>
        public void ShowLeaderboardUI(string leaderboardId)
        {
            Log("ShowLeaderboardUI " + leaderboardId);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
