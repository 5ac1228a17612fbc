/*
 * Message naming a challenge and a person. The empty constructor serves deserialization, and the
 * two-argument one fills both fields.
 */
namespace HOB.Net.Messages.GameChallange
{
    public class StartChallengeMessage : NetworkMessage
    {
        [Field(1)]
        public string ChallengeId;

        [Field(2)]
        public string PersonId;

        public StartChallengeMessage()
        {
        }

        public StartChallengeMessage(string challengeId, string personId)
        {
            ChallengeId = challengeId;
            PersonId = personId;
        }
    }
}
