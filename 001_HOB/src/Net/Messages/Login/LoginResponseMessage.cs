/*
 * Login reply: whether the player is new, plus a Person and a PersonProfile.
 */
namespace HOB.Net.Messages.Login
{
    using HOB.Domain;

    public class LoginResponseMessage : NetworkMessage
    {
        [Field(1)]
        public bool IsNew;

        [Field(2)]
        public Person Person;

        [Field(3)]
        public PersonProfile Profile;
    }
}
