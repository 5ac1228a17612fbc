/*
 * Lookup reply: an EmailStatus and a user id, under keys 1 and 2.
 */
namespace HOB.Net.Messages.Person
{
    using HOB.Domain;

    public class FindUserByEmailResponseMessage : NetworkMessage
    {
        [Field(1)]
        public EmailStatus EmailStatus;

        [Field(2)]
        public string UserId;
    }
}
