/*
 * Handles entering the email. OK checks the address against a case-insensitive pattern, connects
 * if the network peer is not yet connected, then asks the server whether the email exists. An
 * existing account moves to LoginEnterPassword and stores the server's user id on the person; any
 * other status moves to LoginCreatePasswordState. Both receive the email as their argument. Any
 * validation, connection or lookup failure enables the input again so the user can retry.
 */
using System.Text.RegularExpressions;
using HOB.Domain;
using HOB.Net;
using HOB.Net.Commands;
using HOB.Net.Messages.Person;
using HOB.UI.Components;
using HOB.Utills;
using SyroLio.Core;
using Sources.HOB.UI.Login.Components;

namespace HOB.UI.Login.States
{
    public class LoginEnterEmailState : LoginState
    {
        private string _email;
        /// <summary>
        /// Matches an address made of a local part, an @ and one or more dot-separated labels; the
        /// \A and \Z anchors make the whole input take part in the match.
        /// </summary>
        private string _regPattern = @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z";

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            Model.EmailLoginState = EmailLoginState.Email;
            Model.SetChanged();

            View.AccountComponent.EmailPassword.SetInputInteractable(true);
            View.TopBar.Reset(LocalizationUtils.Login);

            View.TopBar.gameObject.SetActive(true);
            View.TopBar.SetButton(TopBarSide.Left, 0, View.TopBar.SpriteBack, OnBack);
            View.TopBar.SetButton(TopBarSide.Right, 0, View.TopBar.SpriteOK, OnOk);
        }

        private void OnBack()
        {
            Controller.StateMachine.ApplyState<LoginStartState>();
        }

        private void OnOk()
        {
            PulseButton(false);
            // The input stays locked while the check runs, and OnCheckEmailError unlocks it on
            // every failure path.
            View.AccountComponent.EmailPassword.SetInputInteractable(false);

            if (View.AccountComponent.EmailPassword.InputValue != string.Empty &&
                Regex.IsMatch(View.AccountComponent.EmailPassword.InputValue, _regPattern, RegexOptions.IgnoreCase))
            {
                _email = View.AccountComponent.EmailPassword.InputValue;
                // A fresh GUID is set as the person id before the lookup; OnCheckEmail replaces it
                // with the server's id only when the email already exists.
                MonoSingleton<AppController>.Instance.Model.Person.Id = System.Guid.NewGuid().ToString();

                // When the peer is already connected, the lookup starts at once without a new
                // Connect call.
                if (MonoSingleton<HobApp>.Instance.Peer.PeerState !=
                    ExitGames.Client.Photon.PeerStateValue.Connected)
                {
                    MonoSingleton<HobApp>.Instance.Connect().AddResponder(new Responder<StateCommand>(OnConnect, obj => OnCheckEmailError(null)));
                }
                else
                {
                    OnConnect(null);
                }
            }
            else
            {
                View.AccountComponent.ErrorBlock.ShowMessage(PasswordErrorType.EmailIsNotValid);
                OnCheckEmailError(null);
            }
        }


        private void OnConnect(StateCommand obj)
        {
            MonoSingleton<HobApp>.Instance.CheckEmail(_email)
                .AddResponder(new Responder<HobRemoteCommand>(OnCheckEmail, OnCheckEmailError));
        }

        private void OnCheckEmailError(HobRemoteCommand obj) =>
            View.AccountComponent.EmailPassword.SetInputInteractable(true);

        private void OnCheckEmail(HobRemoteCommand command)
        {
            var response = (FindUserByEmailResponseMessage) command.ResponseMessage;

            if (response.EmailStatus == EmailStatus.Created)
            {
                AppModel.CurrentModelInstance.Person.Id = response.UserId;
                
                Controller.StateMachine.ApplyState<LoginEnterPassword>(_email);
            }
            else
                Controller.StateMachine.ApplyState<LoginCreatePasswordState>(_email);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            View.TopBar.RemoveAllListeners();
        }
    }
}
