/*
 * Static entry points that each start one Google Play command, packing the arguments into args.
 * The score and achievement-loading calls return the command's AsyncToken so callers can attach
 * responders; the others start and forget.
 */
using SyroLio.Core;

namespace SyroLio.Social.GooglePlay
{
	public static class GooglePlayManager
	{
		public static AsyncToken<StateCommand> ReportScore(string leaderboardId, int score)
		{
			// score travels as a boxed int, matching the command's unboxing cast.
			return MonoCommand.Execute<GooglePlayPostScoreCommand>(leaderboardId, score).AsyncToken;
		}

		public static AsyncToken<StateCommand> LoadAchievements()
		{
			return MonoCommand.Execute<GooglePlayLoadAchievementsCommand>().AsyncToken;
		}

		public static void ShowLeaderboard(string leaderboardId = null)
		{
			MonoCommand.Execute<GooglePlayShowLeaderboardCommand>(leaderboardId);
		}

		public static void ShowAchievements()
		{
			MonoCommand.Execute<GooglePlayShowAchievementsCommand>();
		}

		public static void ReportProgress(string achievementId, float progress)
		{
			MonoCommand.Execute<GooglePlayReportProgressCommand>(achievementId, progress);
		}
	}
}
