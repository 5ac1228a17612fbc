/*
 * Message naming sender and opponent Person records and a language. The two-argument constructor
 * leaves Language at NONE unless it is set afterwards.
 */
namespace HOB.Net.Messages.GameChallange
{
    using HOB.Domain;

    public class CreateChallengeMessage : NetworkMessage
    {
        [Field(1)]
        public Person Sender;

        [Field(2)]
        public Person Opponent;

        [Field(3)]
        public LanguageCode Language;

        public CreateChallengeMessage()
        {
        }

        public CreateChallengeMessage(Person sender, Person opponent)
        {
            Sender = sender;
            Opponent = opponent;
        }
    }
}
