// Stand-in of Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local platform whose sign-in succeeds and which records and logs scores and achievements.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform _active;

        public static ISocialPlatform Active
        {
            get { return _active ?? (_active = new Local()); }
            set { _active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            Active.LoadAchievements(callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Declares only part of Unity's ILocalUser, which also has a friends list, an underage flag
    /// and the IUserProfile members.
    /// </summary>
    public interface ILocalUser
    {
        string userName { get; }
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    /// <summary>
    /// Unity's IAchievement also has setters, completed, hidden, lastReportedDate and
    /// ReportProgress; this one only reads id and progress.
    /// </summary>
    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
    }

    /// <summary>
    /// Holds only the members used here; Unity's ISocialPlatform also loads users, scores and
    /// achievement descriptions and creates leaderboards.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public class Local : ISocialPlatform, ILocalUser
    {
        private readonly Dictionary<string, long> _scores = new Dictionary<string, long>();
        private readonly Dictionary<string, Achievement> _achievements = new Dictionary<string, Achievement>();

        public ILocalUser localUser
        {
            get { return this; }
        }

        public string userName
        {
            get { return "Player"; }
        }

        public string id
        {
            get { return "local-player"; }
        }

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Log("authenticated " + userName);
            callback?.Invoke(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            _scores[board] = score;
            Log("ReportScore " + board + " = " + score);
            callback?.Invoke(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            _achievements[achievementID] = new Achievement(achievementID, progress);
            Log("ReportProgress " + achievementID + " = " + progress);
            callback?.Invoke(true);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback?.Invoke(_achievements.Values.ToArray<IAchievement>());
        }

        public void ShowAchievementsUI()
        {
            Log("ShowAchievementsUI");
        }

        public void ShowLeaderboardUI()
        {
            Log("ShowLeaderboardUI");
        }

        protected void Log(string message)
        {
            Debug.Log(GetType().Name + ": " + message);
        }

        private sealed class Achievement : IAchievement
        {
            public Achievement(string id, double percentCompleted)
            {
                this.id = id;
                this.percentCompleted = percentCompleted;
            }

            public string id { get; }
            public double percentCompleted { get; }
        }
    }
}
