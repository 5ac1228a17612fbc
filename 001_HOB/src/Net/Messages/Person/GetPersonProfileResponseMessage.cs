/*
 * Reply carrying a Person and a PersonProfile under keys 1 and 2.
 */
namespace HOB.Net.Messages.Person
{
    using HOB.Domain;

    public class GetPersonProfileResponseMessage : NetworkMessage
    {
        [Field(1)]
        public Person Person;

        [Field(2)]
        public PersonProfile Profile;
    }
}
