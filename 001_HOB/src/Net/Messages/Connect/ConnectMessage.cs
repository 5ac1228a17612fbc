/*
 * Message carrying a person id. TransferObject.Deserialize calls the parameterless constructor.
 */
namespace HOB.Net.Messages.Connect
{
    public class ConnectMessage : NetworkMessage
    {
        [Field(1)]
        public string PersonId;

        public ConnectMessage()
        {
        }

        public ConnectMessage(string personId)
        {
            PersonId = personId;
        }
    }
}
