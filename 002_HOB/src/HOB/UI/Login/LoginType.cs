/*
 * Ways a player can sign in: Facebook, Google or an account.
 */
namespace HOB.UI.Login
{
    public enum LoginType
    {
        Facebook,
        Google,
        Account
    }
}
