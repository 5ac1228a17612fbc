/*
 * Message carrying a new name string. The empty constructor serves deserialization.
 */
namespace HOB.Net.Messages.Person
{
    public class UpdatePersonNameMessage : NetworkMessage
    {
        [Field(1)]
        public string Name;

        public UpdatePersonNameMessage()
        {
        }

        public UpdatePersonNameMessage(string name)
        {
            Name = name;
        }
    }
}
