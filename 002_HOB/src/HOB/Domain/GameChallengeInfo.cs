/*
 * Observable record of one challenge: its type, both players and how long it has waited.
 */
namespace HOB.Domain
{
    using SyroLio.Core;

    public class GameChallengeInfo : Observable
    {
        public GameChallenge Challenge;
        public GameChallengeType ChallengeType;
        public double TimeWaiting;
        public Person Player;
        public Person Opponent;
    }
}
