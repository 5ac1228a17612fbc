using HOB.UI.Components;
using HOB.Utills;
using SyroLio.Core;

namespace HOB.UI.Login.States
{
    public class LoginErrorState : LoginState
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            Model.EmailLoginState = EmailLoginState.PasswordError;
            Model.SetChanged();

            View.AccountComponent.ErrorBlock.OkeyButton.onClick.AddListener(OnErrorBlockOkeyClick);
        }

        private void OnErrorBlockOkeyClick()
        {
            Controller.StateMachine.ApplyState<LoginEnterPassword>();
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            View.AccountComponent.ErrorBlock.OkeyButton.onClick.RemoveListener(OnErrorBlockOkeyClick);
        }
    }
}
