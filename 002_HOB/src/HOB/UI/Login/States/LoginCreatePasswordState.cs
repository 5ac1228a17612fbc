/*
 * Handles the stage where a new email account needs a password typed twice. It takes the email
 * from the state arguments, enables both fields, sets the NewPassword stage and wires back and OK
 * buttons on the top bar. Two flags track whether each field holds text, and the OK button pulses
 * only when both do. OK sends an account login with the email and password when the two entries
 * match; otherwise, and on a login error, both fields are enabled again and the repeat error is
 * shown.
 */
using HOB.UI.Components;
using HOB.UI.Login.Components;
using HOB.UI.Login.Models;
using SyroLio.Core;
using Sources.HOB.UI.Login.Components;

namespace HOB.UI.Login.States
{
    public class LoginCreatePasswordState : LoginState
    {
        private string _email;
        private bool _enterPass = false;
        private bool _repeatPass = false;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // args[0] must be the email string passed by LoginEnterEmailState; a missing or
            // non-string argument throws here.
            _email = (string)args[0];
            View.AccountComponent.EmailPassword.SetInputInteractable(true);
            View.AccountComponent.RepeatPassword.SetInputInteractable(true);

            Model.EmailLoginState = EmailLoginState.NewPassword;
            Model.SetChanged();

            View.TopBar.gameObject.SetActive(true);
            View.TopBar.SetButton(TopBarSide.Left, 0, View.TopBar.SpriteBack, OnBack);
            View.TopBar.SetButton(TopBarSide.Right, 0, View.TopBar.SpriteOK, OnOk);

            View.AccountComponent.RepeatPassword.ValueChanged += OnRepeateValueChanged;
        }

        private void OnBack()
        {
            Controller.StateMachine.ApplyState<LoginEnterEmailState>();
        }

        private void OnOk()
        {
            PulseButton(false);
            View.AccountComponent.EmailPassword.SetInputInteractable(false);
            View.AccountComponent.RepeatPassword.SetInputInteractable(false);

            // Example: "abc" in both fields logs in, while "abc" and "abd", or two empty fields,
            // show the repeat error.
            if (View.AccountComponent.EmailPassword.InputValue != string.Empty &&
                View.AccountComponent.EmailPassword.InputValue == View.AccountComponent.RepeatPassword.InputValue)
            {
                var password = View.AccountComponent.EmailPassword.InputValue;
                ExecuteLoginCommand(LoginType.Account, new AccountModel(_email, password));
            }
            else
            {
                View.AccountComponent.EmailPassword.SetInputInteractable(true);
                View.AccountComponent.RepeatPassword.SetInputInteractable(true);
                View.AccountComponent.ErrorBlock.ShowMessage(PasswordErrorType.RepeatError);
            }
        }

        /// <summary>
        /// Override of the base text-change hook. The pulse turns on only when this field and the
        /// repeat field both hold at least one character.
        /// </summary>
        protected override void OnValueChanged(string text)
        {
            _enterPass = text.Length > 0;
            PulseButton(_enterPass && _repeatPass);
        }

        private void OnRepeateValueChanged(string obj)
        {
            _repeatPass = obj.Length > 0;
            PulseButton(_enterPass && _repeatPass);
        }

        protected override void OnLoginError(StateCommand obj)
        {
            base.OnLoginError(obj);
            View.AccountComponent.EmailPassword.SetInputInteractable(true);
            View.AccountComponent.RepeatPassword.SetInputInteractable(true);
            View.OkButton.interactable = true;
            View.AccountComponent.ErrorBlock.ShowMessage(PasswordErrorType.RepeatError);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            View.TopBar.RemoveAllListeners();
            View.AccountComponent.RepeatPassword.ValueChanged -= OnRepeateValueChanged;
        }
    }
}
