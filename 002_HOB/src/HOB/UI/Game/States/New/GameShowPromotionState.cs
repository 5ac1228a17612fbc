/*
 * Shows the promotion screen after a round and waits for Next. Next reconnects first if needed and
 * then starts a new game through GameInitializationState. A failed reconnect goes home. args[0]
 * must be the current GameChallenge.
 */
using HOB.Domain;
using HOB.UI.Game.Commands;
using HOB.Utills;
using SyroLio.Core;
using UnityEngine;

namespace HOB.UI.Game.States.New
{
    public class GameShowPromotionState : GameState
    {
        private GameChallenge _challenge;

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            View.TopBar.SetActive(false);
            _challenge = (GameChallenge)args[0];

            var player = _challenge.GetPlayer(AppModel.CurrentModelInstance.Person.Id);

            
            GameChallangePerson opponent = _challenge.Sender;

            // The opponent starts as the sender and becomes the recipient when the recipient is
            // not the local player.
            if (_challenge.Recipient.PersonId != AppModel.CurrentModelInstance.Person.Id)
            {
                opponent = _challenge.Recipient;
            }

            View.ProgressScreenCreator.gameObject.SetActive(true);
            View.ProgressScreenCreator.Next.onClick.AddListener(OnNext);
            View.ProgressScreenCreator.HomeButton.onClick.AddListener(OnHome);
        }

        private void OnHome()
        {
            Controller.OnHome();
        }

        /// <summary>
        /// Reconnects first if the connection is down, so the next game always starts connected; a
        /// failed connection goes home.
        /// </summary>
        private void OnNext()
        {

            if (!MonoSingleton<Net.HobApp>.Instance.IsConnected)
            {
                MonoSingleton<Net.HobApp>.Instance.Connect().AddResponder(new Responder<StateCommand>(OnConnect, OnError));
            }
            else
            {
                OnConnect(null);
            }
            

            
        }

        private void OnConnect(StateCommand obj)
        {
            // Hides the promotion screen before moving to the next game.
            View.ProgressScreenCreator.gameObject.SetActive(false);
            Controller.StateMachine.ApplyState<GameInitializationState>();
        }

        private void OnError(StateCommand obj)
        {
            Controller.OnHome();
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            View.ProgressScreenCreator.gameObject.SetActive(false);
            // Removes the Next listener so that a repeated visit does not start two games.
            View.ProgressScreenCreator.Next.onClick.RemoveListener(OnNext);
            View.ProgressScreenCreator.HomeButton.onClick.RemoveListener(OnHome);
        }
    }
}
