/*
 * Shows the three login choices and handles them: the first two start a login command of their own
 * type, and the email button moves to LoginEnterEmailState. All three buttons are disabled as soon
 * as one is clicked, so a second click cannot start another login, and they are enabled again when
 * the login faults or fails. The listeners added in OnStart are removed in OnReleaseResources.
 */
using HOB.UI.Components;
using SyroLio.Core;
using UnityEngine.UI;

namespace HOB.UI.Login.States
{
    public class LoginStartState : LoginState
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // The Back stage makes the view show the choice buttons and hide the account panel and
            // top bar.
            Model.EmailLoginState = EmailLoginState.Back;
            Model.SetChanged();

            SwitchOn();
            View.LoginButtonsComponent.facebookButton.onClick.AddListener(OnFacebookClick);
            View.LoginButtonsComponent.googleButton.onClick.AddListener(OnGoogleClick);
            View.LoginButtonsComponent.emailButton.onClick.AddListener(OnEmailClick);
        }

        private void OnFacebookClick()
        {
            SwitchOff();

            ExecuteLoginCommand(LoginType.Facebook, null);
        }

        private void OnGoogleClick()
        {
            SwitchOff();

            ExecuteLoginCommand(LoginType.Google, null);
        }

        private void OnEmailClick()
        {
            SwitchOff();

            Controller.StateMachine.ApplyState<LoginEnterEmailState>();
        }

        public void SwitchOn() => SwitchButtons(new Button[]
        {
            View.LoginButtonsComponent.facebookButton,
            View.LoginButtonsComponent.googleButton,
            View.LoginButtonsComponent.emailButton
        }, true);
        public void SwitchOff() => SwitchButtons(new Button[]
        {
            View.LoginButtonsComponent.facebookButton,
            View.LoginButtonsComponent.googleButton,
            View.LoginButtonsComponent.emailButton
        }, false);
        public void SwitchButtons(Button[] buttons, bool enable)
        {
            for (var i = 0; i < buttons.Length; i++)
            {
                buttons[i].interactable = enable;
            }
        }

        /// <summary>
        /// Restores the layout directly as well as the buttons, so the choice screen comes back
        /// even if the account panel was left showing.
        /// </summary>
        protected override void OnFault(StateCommand command)
        {
            base.OnFault(command);
            View.LoginButtonsComponent.gameObject.SetActive(true);
            View.AccountComponent.gameObject.SetActive(false);
            
            SwitchOn();
        }

        protected override void OnLoginError(StateCommand command)
        {
            base.OnLoginError(command);
            // A login error is handled the same way as a fault, so the user can choose again.
            OnFault(command);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            View.TopBar.RemoveAllListeners();
            View.LoginButtonsComponent.facebookButton.onClick.RemoveListener(OnFacebookClick);
            View.LoginButtonsComponent.googleButton.onClick.RemoveListener(OnGoogleClick);
            View.LoginButtonsComponent.emailButton.onClick.RemoveListener(OnEmailClick);
        }
    }
}
