/*
 * Keeps a fixed table of achievements and reports the ones a player has just earned. The static
 * constructor fills the list once. After a game, ReportProgress receives whether every answer was
 * right and the answer time. It asks IsAchievementOpen about each entry that is not yet completed,
 * then marks each passing entry completed and sends its Score through SocialManager. Conditions
 * read the current profile from AppModel, and Reset clears every Completed flag on the shared
 * list.
 */
namespace HOB
{
    using System.Collections.Generic;
    using UnityEngine;
    using SyroLio.Social;

    public static class Achivements
    {
        /// <summary>
        /// Runs once before first use. The order of entries sets the order in which ReportProgress
        /// tests and reports them, and only the first argument of each entry becomes its Id.
        /// </summary>
        static Achivements()
        {
            _achievements = new List<AchievementInfo>();

            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_NICESTART", "nicestart", EAchievementType.NiceStart));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_PERFECTIONIST", "perfectionist", EAchievementType.Perfectionist));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_THIRDSTIMEACHARM", "thirdstimeacharm", EAchievementType.ThirdTimeACharm));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_VICTORYSPREE", "victoryspree", EAchievementType.VictorySpree));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_CHAMPIONOFWORDS", "championofwords", EAchievementType.ChampionOfWords));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_HEROOFHOB", "heroofhob", EAchievementType.HeroOfHOB));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_LEGENDOFHOB", "legendofhob", EAchievementType.LegendOfHOB));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_SPEEDMANIA", "speedmania", EAchievementType.SpeedMania));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_FASTASLIGHT", "fastaslight", EAchievementType.FastAsLight));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_IMPOSSIBLE", "impossible", EAchievementType.Impossible));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_NOVICE", "novice", EAchievementType.Novice));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_APPRENTICE", "apprentice", EAchievementType.Apprentice));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_KNIGHTED", "knighted", EAchievementType.Knighted));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_EXPERIENCED", "experienced", EAchievementType.Experienced));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_VETERAN", "veteran", EAchievementType.Veteran));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_GENERAL", "general", EAchievementType.General));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_MARSHAL", "marshal", EAchievementType.Marshal));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_GENERALISSIMO", "generalissimo", EAchievementType.Generalissimo));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_WELCOMETOTHECLUB", "welcometotheclub", EAchievementType.WelcomeToTheClub));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_SOCIALIZE", "socialize", EAchievementType.Socialize));
            _achievements.Add(new AchievementInfo("YOUR_ACHIEVEMENT_ID_PARTYANIMAL", "partyanimal", EAchievementType.PartyAnimal));
        }

        /// <summary>
        /// Shared and mutable: the Completed flags on these entries are what stop ReportProgress
        /// from reporting an achievement twice.
        /// </summary>
        public static readonly List<AchievementInfo> _achievements;

        /// <summary>
        /// Despite its name, it matches against Id, which holds the first constructor argument. It
        /// returns null when no entry matches.
        /// </summary>
        public static AchievementInfo FindByGameCenterId(string id)
        {
            return _achievements.Find(item => item.Id == id);
        }

        /// <summary>
        /// Returns the first entry of that type, or null. IsAchievementOpen reads Completed on the
        /// result, so every type it is asked about must be in the list.
        /// </summary>
        public static AchievementInfo FindByAchievementType(EAchievementType achievemnt)
        {
            return _achievements.Find(item => item.AchievementType == achievemnt);
        }

        /// <summary>
        /// Clears Completed on every entry so that a later ReportProgress can report them again.
        /// </summary>
        public static void Reset()
        {
            foreach (AchievementInfo achievement in _achievements)
            {
                achievement.Completed = false;
            }
        }

        /// <summary>
        /// With the defaults, Perfectionist stays closed, and a time of 60 opens none of the speed
        /// tiers, so only profile-based achievements can fire.
        /// </summary>
        public static void ReportProgress(bool allAnswersCorrect = false, float time = 60)
        {
            // When offline, nothing is marked completed, so the same conditions are tested again
            // on the next online call.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return;
            }

            foreach (AchievementInfo achievement in _achievements)
            {
                // Completed is set before the report and does not depend on its outcome, so each
                // achievement is sent at most once until Reset.
                if (!achievement.Completed && IsAchievementOpen(achievement.AchievementType, allAnswersCorrect, time))
                {
                    achievement.Completed = true;
                    SocialManager.ReportProgress(achievement.Id, achievement.Score);
                }
            }
        }

        /// <summary>
        /// Returns true at once for an entry already completed. Otherwise it tests the type's
        /// threshold against the profile or the passed values. Example: with GamesPlayed at 12,
        /// NiceStart, Novice and Apprentice open, but Knighted (20) does not.
        /// </summary>
        public static bool IsAchievementOpen(EAchievementType achievementType, bool allAnswerCorrect, float time)
        {
            if (FindByAchievementType(achievementType).Completed)
            {
                return true;
            }

            bool open = false;
            // Reaches the profile through the AppController singleton, so that controller must
            // exist.
            var profile = AppModel.CurrentModelInstance.PersonProfile;
            switch (achievementType)
            {
                case EAchievementType.NiceStart:
                    open = profile.GamesPlayed >= 1;
                    break;
                case EAchievementType.Perfectionist:
                    open = allAnswerCorrect;
                    break;
                case EAchievementType.ThirdTimeACharm:
                    // The streak tiers 3, 5, 10, 15 and 20 all compare HighestUnbeatenRunCount, so
                    // a value of 6 opens ThirdTimeACharm and VictorySpree in the same pass.
                    open = profile.HighestUnbeatenRunCount >= 3;
                    break;
                case EAchievementType.VictorySpree:
                    open = profile.HighestUnbeatenRunCount >= 5;
                    break;
                case EAchievementType.ChampionOfWords:
                    open = profile.HighestUnbeatenRunCount >= 10;
                    break;
                case EAchievementType.HeroOfHOB:
                    open = profile.HighestUnbeatenRunCount >= 15;
                    break;
                case EAchievementType.LegendOfHOB:
                    open = profile.HighestUnbeatenRunCount >= 20;
                    break;
                case EAchievementType.SpeedMania:
                    // A lower time is better. A time of 4 opens SpeedMania, FastAsLight and
                    // Impossible together, while 12 opens only SpeedMania.
                    open = time <= 15;
                    break;
                case EAchievementType.FastAsLight:
                    open = time <= 10;
                    break;
                case EAchievementType.Impossible:
                    open = time <= 5;
                    break;
                case EAchievementType.Novice:
                    open = profile.GamesPlayed >= 5;
                    break;
                case EAchievementType.Apprentice:
                    open = profile.GamesPlayed >= 10;
                    break;
                case EAchievementType.Knighted:
                    open = profile.GamesPlayed >= 20;
                    break;
                case EAchievementType.Experienced:
                    open = profile.GamesPlayed >= 50;
                    break;
                case EAchievementType.Veteran:
                    open = profile.GamesPlayed >= 100;
                    break;
                case EAchievementType.General:
                    open = profile.GamesPlayed >= 200;
                    break;
                case EAchievementType.Marshal:
                    open = profile.GamesPlayed >= 500;
                    break;
                case EAchievementType.Generalissimo:
                    open = profile.GamesPlayed >= 1000;
                    break;
                case EAchievementType.WelcomeToTheClub:
                    open = AppModel.CurrentModelInstance.IsFacebookUser;
                    break;
                case EAchievementType.Socialize:
                    // A null Opponents list leaves open as false instead of throwing.
                    if (profile.Opponents != null)
                    {
                        open = profile.Opponents.Count >= 20;
                    }
                    break;
                case EAchievementType.PartyAnimal:
                    if (profile.Opponents != null)
                    {
                        open = profile.Opponents.Count >= 100;
                    }
                    break;
            }

            return open;
        }
    }

    /// <summary>
    /// Id, type and Score are fixed at construction, and Completed is the only mutable state.
    /// </summary>
    public sealed class AchievementInfo
    {
        public readonly string Id;
        public readonly EAchievementType AchievementType;
        public readonly int Score;
        public bool Completed;

        /// <summary>
        /// Score defaults to 100 and is sent as the progress value. The gameCenterId argument is
        /// accepted but not kept.
        /// </summary>
        public AchievementInfo(string googlePlayId, string gameCenterId, EAchievementType achievementType, int score = 100)
        {
            Id = googlePlayId;
            AchievementType = achievementType;
            Score = score;
        }
    }
}
