/*
 * Lookup request by email. The empty constructor serves deserialization, and the other sets Email.
 */
namespace HOB.Net.Messages.Person
{
    public class FindUserByEmailMessage : NetworkMessage
    {
        [Field(1)]
        public string Email;

        public FindUserByEmailMessage()
        {
        }

        public FindUserByEmailMessage(string email)
        {
            Email = email;
        }
    }
}
