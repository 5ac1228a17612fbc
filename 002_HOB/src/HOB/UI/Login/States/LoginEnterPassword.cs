/*
 * Handles the password for an existing email account. It keeps the email passed as args[0], sets
 * the EnterPassword stage and wires back and OK on the top bar. OK sends an account login with the
 * email and the typed password. An empty field or a login error enables the input again and shows
 * the incorrect-password message.
 */
using HOB.UI.Components;
using HOB.UI.Login.Components;
using HOB.UI.Login.Models;
using SyroLio.Core;
using Sources.HOB.UI.Login.Components;

namespace HOB.UI.Login.States
{
    public class LoginEnterPassword : LoginState
    {
        private string _email;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _email = (string)args[0];
            View.AccountComponent.EmailPassword.SetInputInteractable(true);

            Model.EmailLoginState = EmailLoginState.EnterPassword;
            Model.SetChanged();

            View.TopBar.gameObject.SetActive(true);
            View.TopBar.SetButton(TopBarSide.Left, 0, View.TopBar.SpriteBack, OnBack);
            View.TopBar.SetButton(TopBarSide.Right, 0, View.TopBar.SpriteOK, OnOk);
        }

        private void OnOk()
        {
            PulseButton(false);
            View.AccountComponent.EmailPassword.SetInputInteractable(false);

            // Only emptiness is checked here; whether the password is right is decided by the
            // login command, and its failure arrives in OnLoginError.
            if (View.AccountComponent.EmailPassword.InputValue != string.Empty)
            {
                var password = View.AccountComponent.EmailPassword.InputValue;
                ExecuteLoginCommand(LoginType.Account, new AccountModel(_email, password));
            }
            else
            {
                View.AccountComponent.EmailPassword.SetInputInteractable(true);
                View.AccountComponent.ErrorBlock.ShowMessage(PasswordErrorType.Incorrect);
            }
        }

        private void OnBack()
        {
            // Back returns to email entry with no argument, so the email must be typed again.
            Controller.StateMachine.ApplyState<LoginEnterEmailState>();
        }

        protected override void OnLoginError(StateCommand obj)
        {
            base.OnLoginError(obj);
            View.AccountComponent.EmailPassword.SetInputInteractable(true);
            View.AccountComponent.ErrorBlock.ShowMessage(PasswordErrorType.Incorrect);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            View.TopBar.RemoveAllListeners();
        }
    }
}
