/*
 * Describes a user account: display name, avatar kind and picture URL, password and email, and two
 * visibility flags.
 */
namespace HOB.Domain
{
    public sealed class Person : DomainObject
    {
        [Field(1)]
        public string Name;

        [Field(2)]
        public AvatarType Avatar;

        [Field(3)]
        public string PictureUrl;

        [Field(4)]
        public string Password;

        [Field(5)]
        public string Email;

        [Field(6)]
        public bool IsShowImage = true;

        [Field(7)]
        public bool IsShowName = true;

        public Person()
        {
        }

        public Person(string id)
        {
            Id = id;
        }

        /// <summary>
        /// Copies only id, avatar, picture URL and name, so password and email stay null and both
        /// visibility flags are true.
        /// </summary>
        public Person(Person other)
        {
            Id = other.Id;
            Avatar = other.Avatar;
            PictureUrl = other.PictureUrl;
            Name = other.Name;
        }
    }
}
