/*
 * Message naming a challenge and a person, together with a VictoryReason. The empty constructor
 * serves deserialization, and the three-argument one fills every field for sending.
 */
namespace HOB.Net.Messages.GameChallange
{
    using HOB.Domain;

    public class DeleteChallengeMessage : NetworkMessage
    {
        [Field(1)]
        public string ChallengeId;

        [Field(2)]
        public string PersonId;

        [Field(3)]
        public VictoryReason VictoryReason;

        public DeleteChallengeMessage()
        {
        }

        public DeleteChallengeMessage(string challengeId, string personId, VictoryReason victoryReason)
        {
            ChallengeId = challengeId;
            PersonId = personId;
            VictoryReason = victoryReason;
        }
    }
}
