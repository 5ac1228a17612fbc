/*
 * Reply carrying a GameChallenge and the opponent Person under keys 1 and 2.
 */
namespace HOB.Net.Messages.GameChallange
{
    using HOB.Domain;

    public class CreateChallengeResponseMessage : NetworkMessage
    {
        [Field(1)]
        public GameChallenge GameChallenge;

        [Field(2)]
        public Person Opponent;
    }
}
