/*
 * Sets the password-error stage, in which the view keeps the error block visible. When the block's
 * OK button is clicked, it returns to LoginEnterPassword with the same email. The click listener
 * is removed on release so it does not outlive the state.
 */
using HOB.UI.Components;
using HOB.Utills;
using SyroLio.Core;

namespace HOB.UI.Login.States
{
    public class LoginErrorState : LoginState
    {
        private string _email;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _email = (string)args[0];

            Model.EmailLoginState = EmailLoginState.PasswordError;
            Model.SetChanged();

            View.AccountComponent.ErrorBlock.OkeyButton.onClick.AddListener(OnErrorBlockOkeyClick);
        }

        private void OnErrorBlockOkeyClick()
        {
            Controller.StateMachine.ApplyState<LoginEnterPassword>(_email);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            View.AccountComponent.ErrorBlock.OkeyButton.onClick.RemoveListener(OnErrorBlockOkeyClick);
        }
    }
}
