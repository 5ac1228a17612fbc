/*
 * States of the email login screen, from Back through PasswordError.
 */
namespace HOB.UI.Login
{
    public enum EmailLoginState
    {
        Back,
        Email,
        EnterPassword,
        NewPassword,
        PasswordError
    }
}
