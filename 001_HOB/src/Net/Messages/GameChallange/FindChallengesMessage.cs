/*
 * Request holding a person id. The parameterless constructor is the one deserialization uses.
 */
namespace HOB.Net.Messages.GameChallange
{
    public class FindChallengesMessage : NetworkMessage
    {
        [Field(1)]
        public string PersonId;

        public FindChallengesMessage()
        {
        }

        public FindChallengesMessage(string personId)
        {
            PersonId = personId;
        }
    }
}
