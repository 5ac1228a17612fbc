/*
 * Base state for the login scene. It hooks the account input and the error block, pulses the OK
 * button while the input has text, and runs the login sequence. A subclass calls
 * ExecuteLoginCommand. When LoginCommand succeeds, OnLoggedIn connects the app peer if needed,
 * OnConnect asks the app to log in, and OnLogin saves the app model and loads the main menu scene.
 * Failures go to OnFault or OnLoginError, which are empty hooks for subclasses. Listeners added in
 * OnStart are removed in OnReleaseResources.
 */
using HOB.Net;
using HOB.UI.MainMenu;
using Sources.HOB.UI.Login.Commands;
using HOB.UI.Login.Models;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace HOB.UI.Login.States
{
    public class LoginState : StateCommand
    {
        /// <summary>
        /// True while the ping-pong scale tween on the OK button runs, so more typing doesn't start
        /// a second tween on top of it.
        /// </summary>
        private bool _isTween;
        /// <summary>
        /// Scale the OK button pulses toward and back from.
        /// </summary>
        private Vector3 ScaleTo = new Vector3(1.2f, 1.2f);

        public LoginState()
        {
        }

        protected LoginSceneController Controller { get; set; }
        protected LoginSceneView View
        {
            get { return Controller.View; }
        }

        protected LoginSceneModel Model
        {
            get { return Controller.Model; }
        }

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            // Must come first: View and Model both read through Controller, so every line below
            // depends on it.
            Controller = this.GetComponent<LoginSceneController>();
            // The OK button stays disabled until the input holds text.
            View.OkButton.interactable = false;
            View.AccountComponent.ErrorBlock.OkeyButton.onClick.AddListener(OnErrorBlockOkeyClick);
            View.AccountComponent.EmailPassword.ValueChanged += OnValueChanged;
        }

        protected virtual void OnValueChanged(string text)
        {
            // Any non-empty text enables and pulses the button; clearing the input disables it and
            // resets its scale.
            PulseButton(text.Length > 0);
        }

        protected void PulseButton(bool pulse)
        {
            View.OkButton.interactable = pulse;
            if (pulse)
            {
                if (!_isTween)
                {
                    _isTween = true;
                    // Ping-pong loop between the current scale and ScaleTo, 0.2 s each way,
                    // running until stopped below.
                    iTween.ScaleTo(View.OkButton.gameObject,
                        iTween.Hash(
                        "scale", ScaleTo,
                        "time", 0.2,
                        "delay", 0,
                        "looptype", iTween.LoopType.pingPong
                        ));
                }
            }
            else
            {
                _isTween = false;
                // The scale is reset before the tween stops so the button isn't left at a
                // mid-pulse size.
                View.OkButton.transform.localScale = Vector3.one;
                iTween.Stop(View.OkButton.gameObject);
            }
        }

        private void OnErrorBlockOkeyClick()
        {
            View.AccountComponent.ErrorBlock.gameObject.SetActive(false);
        }

        protected void ExecuteLoginCommand(LoginType type,
            AccountModel account = null)
        {
            // The login type and optional account go to LoginCommand as its arguments; success
            // continues in OnLoggedIn, failure in OnFault.
            Controller.StateMachine.Execute<LoginCommand>(type,
                account).AsyncToken.AddResponder(
                new Responder<StateCommand>(OnLoggedIn, OnFault));
        }

        void OnLoggedIn(StateCommand command)
        {
            // If the peer isn't connected, the account panel is swapped for the login buttons and
            // login waits for Connect to finish; otherwise it goes straight on with a null
            // command.
            if (HobApp.Instance.Peer.PeerState != ExitGames.Client.Photon.PeerStateValue.Connected)
            {
                View.LoginButtonsComponent.gameObject.SetActive(true);
                View.AccountComponent.gameObject.SetActive(false);
                HobApp.Instance.Connect().AddResponder(
                    new Responder<StateCommand>(OnConnect));
            }
            else
            {
                OnConnect(null);
            }
        }

        void OnConnect(StateCommand obj)
        {
            HobApp.Instance.Login().AddResponder(
                new Responder<StateCommand>(OnLogin, OnLoginError));
        }

        protected virtual void OnLoginError(StateCommand obj)
        {
        }

        void OnLogin(StateCommand command)
        {
            // The model is saved before the scene changes.
            AppModel.CurrentModelInstance.Save();
            Controller.LoadScene<MainMenuSceneController>();
        }

        protected virtual void OnFault(StateCommand command)
        {
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // Mirrors the subscriptions made in OnStart.
            View.AccountComponent.EmailPassword.ValueChanged -= OnValueChanged;
            View.AccountComponent.ErrorBlock.OkeyButton.onClick.RemoveListener(OnErrorBlockOkeyClick);
        }
    }
}
