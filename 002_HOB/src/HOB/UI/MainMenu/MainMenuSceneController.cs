/*
 * Drives the main menu scene. On start it creates a fresh model, hands it to the view, subscribes
 * to the app's UpdateView and DoubleLogin events and requests the player's challenges. Each update
 * asks the server for all turns of the current person and saves the app model. A successful reply
 * rebuilds Model.challenges in the order your turn, waiting, finished, marks the model changed so
 * the view redraws, and applies MainMenuStartState. A request error sends the player to the splash
 * scene, and so does a double login, after disconnecting and logging out. Both event subscriptions
 * are removed when resources are released.
 */
using System.Collections.Generic;
using HOB.Domain;
using HOB.Net;
using HOB.Net.Commands;
using HOB.Net.Messages.GameChallange;
using HOB.UI.Game;
using HOB.UI.MainMenu.States;
using HOB.UI.Splash;
using SyroLio.Core;
using SyroLio.Social;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace HOB.UI.MainMenu
{
    [UISceneName("MainMenu")]
    public class MainMenuSceneController : UISceneControllerWithBackButton, IStateMachineContainer
    {
        public StateMachine StateMachine;

        public MainMenuSceneView View;
        public MainMenuModel Model;

        /// <summary>
        /// The state machine is built in the constructor with this controller as its container, so
        /// it exists before OnStart runs.
        /// </summary>
        public MainMenuSceneController()
        {
            StateMachine = new StateMachine(this);
        }

        public void Next(StateCommand previousState)
        {
        }

        public GameObject GameObject
        {
            get { return gameObject; }
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            Model = new MainMenuModel();
            // The view gets the model before the first request is sent, so the reply's SetChanged
            // reaches an attached view.
            View.Model = Model;
            MonoSingleton<HobApp>.Instance.UpdateView += UpdateView;
            MonoSingleton<HobApp>.Instance.DoubleLogin += OnDoubleLogin;
            UpdateView();
        }

        public override void OnBackClick()
        {
            base.OnBackClick();
            // After the base back handling, the back button quits the application.
            Application.Quit();
        }

        private void OnDoubleLogin()
        {
            Debug.LogError("DOUBLE LOGIN!");
            MonoSingleton<HobApp>.Instance.Peer.Disconnect();
            AppModel.CurrentModelInstance.LogOut();
            LoadScene<SplashSceneController>();
        }

        /// <summary>
        /// Reconnects and refreshes the list once connected. A failed connect goes to the splash
        /// scene through OnError.
        /// </summary>
        void OnDisconnected()
        {
            MonoSingleton<HobApp>.Instance.Connect()
                .AddResponder(new Responder<StateCommand>(OnConnect, OnError));
        }

        void OnConnect(StateCommand obj)
        {
            UpdateView();
        }

        public void UpdateView()
        {
            Debug.Log("Update");
            MonoSingleton<HobApp>.Instance.GetAllTurns(
                    new FindChallengesMessage(AppModel.CurrentModelInstance.Person.Id))
                .AddResponder(new Responder<HobRemoteCommand>(OnSuccess, OnError));
            // The save runs right after the request is sent, not after the reply arrives.
            AppModel.CurrentModelInstance.Save();
        }

        void OnError(StateCommand obj)
        {
            LoadScene<SplashSceneController>();
        }

        /// <summary>
        /// Unity passes false when the app resumes, and the list is refreshed then to pick up turns
        /// that changed while it was paused.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            if (!pauseStatus)
            {
                UpdateView();
            }
        }

        void OnSuccess(HobRemoteCommand command)
        {
            // A new list replaces the old one, so repeated refreshes never duplicate entries.
            Model.challenges = new List<GameChallengeInfo>();
            // The cast assumes the reply is a FindChallengesResponseMessage. Any other message
            // type throws InvalidCastException here.
            FindChallengesResponseMessage response = (FindChallengesResponseMessage)command.ResponseMessage;
            AddChallenges(response.YourTurns, GameChallengeType.YourTurn);
            AddChallenges(response.Waiting, GameChallengeType.Waiting);
            AddChallenges(response.Finished, GameChallengeType.Finished);
            Model.SetChanged();
            StateMachine.ApplyState<MainMenuStartState>();
        }

        private void AddChallenges(List<FindChallengeInfo> elements, GameChallengeType type)
        {
            // Finished entries are built in a temporary list and then appended in reverse. Server
            // order A, B, C becomes C, B, A. Other types keep server order.
            if (type == GameChallengeType.Finished)
            {
                List<GameChallengeInfo> items = new List<GameChallengeInfo>();
                for (int i = 0; i < elements.Count; i++)
                {
                    items.Add(new GameChallengeInfo()
                    {
                        Challenge = elements[i].Challenge,
                        ChallengeType = type,
                        TimeWaiting = elements[i].SecondsToWait,
                        Player = elements[i].Player,
                        Opponent = elements[i].Opponent
                    });
                }
                // i runs from Count down to 1 and indexes i - 1, so an empty list adds nothing.
                for (int i = items.Count; i > 0; i--)
                {
                    Model.challenges.Add(items[i - 1]);
                }
            }
            else
            {
                for (int i = 0; i < elements.Count; i++)
                {
                    Model.challenges.Add(new GameChallengeInfo()
                    {
                        Challenge = elements[i].Challenge,
                        ChallengeType = type,
                        TimeWaiting = elements[i].SecondsToWait,
                        Player = elements[i].Player,
                        Opponent = elements[i].Opponent
                    });
                }
            }
        }

        public void ShowLeaderboard()
        {
            SocialManager.ShowLeaderboard(null);
        }

        public void ShowAchievements()
        {
            SocialManager.ShowAchievements();
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            MonoSingleton<HobApp>.Instance.UpdateView -= UpdateView;
            MonoSingleton<HobApp>.Instance.DoubleLogin -= OnDoubleLogin;
        }
    }
}
