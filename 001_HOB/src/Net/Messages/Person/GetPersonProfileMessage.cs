/*
 * Profile request for a player id. The parameterless constructor is what deserialization calls.
 */
namespace HOB.Net.Messages.Person
{
    public class GetPersonProfileMessage : NetworkMessage
    {
        [Field(1)]
        public string PlayerId;

        public GetPersonProfileMessage()
        {
        }

        public GetPersonProfileMessage(string playerId)
        {
            PlayerId = playerId;
        }
    }
}
