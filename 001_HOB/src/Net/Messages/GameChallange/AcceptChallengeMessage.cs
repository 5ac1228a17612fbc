/*
 * Message with a challenge id and a language. The empty constructor serves deserialization, and
 * the other fills both fields for sending.
 */
namespace HOB.Net.Messages.GameChallange
{
    using HOB.Domain;

    public class AcceptChallengeMessage : NetworkMessage
    {
        [Field(1)]
        public string ChallengeId;

        [Field(2)]
        public LanguageCode Language;

        public AcceptChallengeMessage()
        {
        }

        public AcceptChallengeMessage(string challengeId, LanguageCode language)
        {
            ChallengeId = challengeId;
            Language = language;
        }
    }
}
