/*
 * Login request holding player identity, picture, name, config version, device platform, token and
 * email credentials under keys 1 to 9. Fields left unset travel as null or zero.
 */
namespace HOB.Net.Messages.Login
{
    using HOB.Domain;

    public class LoginMessage : NetworkMessage
    {
        [Field(1)]
        public string PlayerId;

        [Field(2)]
        public string PictureUrl;

        [Field(3)]
        public string UserName;

        [Field(4)]
        public int ConfigVersion;

        [Field(5)]
        public DevicePlatform DevicePlatform;

        [Field(6)]
        public string DeviceToken;

        [Field(7)]
        public string PlayerFacebookId;

        [Field(8)]
        public string Password;

        [Field(9)]
        public string Email;
    }
}
