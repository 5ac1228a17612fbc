/*
 * Shared observable state holding the current email-login stage, which the view reads.
 */
using SyroLio.Core;

namespace HOB.UI.Login
{
    public class LoginSceneModel : Observable
    {
        public EmailLoginState EmailLoginState;
    }
}
