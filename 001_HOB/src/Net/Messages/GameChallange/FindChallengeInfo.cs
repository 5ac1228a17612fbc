/*
 * One challenge entry with its players and seconds to wait. It is a TransferObject, not a message,
 * so it gets no type-name key.
 */
namespace HOB.Net.Messages.GameChallange
{
    using HOB.Domain;

    public class FindChallengeInfo : TransferObject
    {
        [Field(1)]
        public GameChallenge Challenge;

        [Field(2)]
        public double SecondsToWait;

        [Field(3)]
        public Person Player;

        [Field(4)]
        public Person Opponent;
    }
}
