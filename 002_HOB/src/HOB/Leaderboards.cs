/*
 * Reports a player profile's highest score and highest unbeaten run count to the social layer,
 * each under its own fixed leaderboard identifier.
 */
namespace HOB
{
    public static class Leaderboards
    {
        public static string HighestScore
        {
            get { return "LEADERBOARD_ID_HIGHEST_SCORE"; }
        }

        public static string HighestUnbeatenRun
        {
            get { return "LEADERBOARD_ID_HIGHEST_UNBEATEN_RUN"; }
        }

        /// <summary>
        /// Both values are read from the profile, so a null profile throws before anything is sent.
        /// </summary>
        public static void SendLeaderboards(HOB.Domain.PersonProfile profile)
        {
            SyroLio.Social.SocialManager.ReportScore(Leaderboards.HighestScore, (int)profile.HightScore);
            SyroLio.Social.SocialManager.ReportScore(Leaderboards.HighestUnbeatenRun, profile.HighestUnbeatenRunCount);
        }
    }
}
