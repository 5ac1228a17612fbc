/*
 * Message carrying a whole Person record under key 1.
 */
namespace HOB.Net.Messages.Person
{
    using HOB.Domain;

    public class UpdatePersonMessage : NetworkMessage
    {
        [Field(1)]
        public Person Person;
    }
}
