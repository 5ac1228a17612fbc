/*
 * Main menu state shown while waiting for a game to begin. On start it reads the GameType from
 * args[0], opens the searching dialog, hooks its cancel button and subscribes to the app's Started
 * event. When Started arrives it unsubscribes and loads the game scene with the opponent. Leaving
 * the state hides the dialog and removes both hooks. The cancel-success and join-fault handlers
 * hide the dialog and return to MainMenuStartState, and the fault handler first reconnects if the
 * link is down.
 */
using HOB.UI.Game;
using SyroLio.Core;
using UnityEngine;
using HOB.Domain;
using HOB.Net.Commands;
using HOB.Net.Messages;
using HOB.Net;

namespace HOB.UI.MainMenu.States
{
    public class JoinToGameState : MainMenuState
    {

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // args must hold a GameType at index 0. An empty array throws, and another type fails
            // the cast.
            GameType type = (GameType)args[0];

            View.SearchingDialog.gameObject.SetActive(true);
            View.SearchingDialog.CancelButton.onClick.AddListener(OnCancelJoin);
            MonoSingleton<HobApp>.Instance.Started += OnGameStarted;
            ScheduleUpdate(.05f, true);
        }

        void OnCancelJoin()
        {
        }

        void OnCancelJoinSuccess(HobRemoteCommand result)
        {
            View.SearchingDialog.gameObject.SetActive(false);
            Controller.StateMachine.ApplyState<MainMenuStartState>();
        }

        void OnCancelJoinFault(HobRemoteCommand obj)
        {
            Debug.Log("OnCancelJoinFault");
        }

        void OnGameStarted(GameStartMessage message)
        {
            Debug.Log("on game started");
            Debug.Log("opponent " + message.Opponent.Name);
            Debug.Log("opponent id " + message.Opponent.Id);
            // Unsubscribing before loading means a repeated Started message can't start a second
            // scene load.
            MonoSingleton<HobApp>.Instance.Started -= OnGameStarted;
            Controller.LoadScene<GameSceneController>(message.Opponent);
        }

        void OnJoinFault(HobRemoteCommand obj)
        {
            View.SearchingDialog.gameObject.SetActive(false);
            if (!MonoSingleton<HobApp>.Instance.IsConnected)
            {
                // Connect is called without a responder, so the state switches back without
                // waiting for the connection.
                MonoSingleton<HobApp>.Instance.Connect();
            }
            Controller.StateMachine.ApplyState<MainMenuStartState>();
            Debug.Log("on join fault");
        }

        void OnJoinSuccess(HobRemoteCommand obj)
        {
            Debug.Log("on join success");
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            View.SearchingDialog.gameObject.SetActive(false);
            View.SearchingDialog.CancelButton.onClick.RemoveListener(OnCancelJoin);
            MonoSingleton<HobApp>.Instance.Started -= OnGameStarted;
        }
    }
}
