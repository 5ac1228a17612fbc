/*
 * Forwards each call unchanged to GooglePlayManager, so every social request made through here
 * goes to Google Play.
 */
using SyroLio.Core;
using SyroLio.Social.GooglePlay;

namespace SyroLio.Social
{
	public static class SocialManager
	{
		/// <summary>
		/// Returns the token of the started post-score command, so callers can wait for its
		/// outcome.
		/// </summary>
		public static AsyncToken<StateCommand> ReportScore(string leaderboardId, int score)
		{
			return GooglePlayManager.ReportScore(leaderboardId, score);
		}

		public static AsyncToken<StateCommand> LoadAchievements()
		{
			return GooglePlayManager.LoadAchievements();
		}

		public static void ShowLeaderboard(string leaderboardId = null)
		{
			GooglePlayManager.ShowLeaderboard(leaderboardId);
		}

		public static void ShowAchievements()
		{
			GooglePlayManager.ShowAchievements();
		}

		public static void ReportProgress(string achievementId, float progress)
		{
			GooglePlayManager.ReportProgress(achievementId, progress);
		}
	}
}
