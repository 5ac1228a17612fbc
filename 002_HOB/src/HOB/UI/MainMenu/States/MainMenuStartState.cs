/*
 * Drives the main-menu start screen. OnStart wires the player, play and settings buttons, the
 * active challenge items and the language pop-up to handlers, activates Play Games, and starts
 * periodic updates when a promotion is pending. Each list action either opens another scene
 * through Controller or sends a HobApp request whose responder acts on the server's reply. Deletes
 * and rejects redraw the view on reply, and match creation opens the game scene on success or
 * re-enables the random-game button on error. OnReleaseResources detaches the same handlers.
 */
using System;
using GooglePlayGames;
using HOB.UI.Game;
using HOB.UI.Profile;
using HOB.UI.Settings;
using GooglePlayGames.BasicApi;
using HOB.Domain;
using HOB.Net;
using HOB.Net.Commands;
using HOB.Net.Messages.GameChallange;
using HOB.Utills;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.Advertisements;
using Object = UnityEngine.Object;

namespace HOB.UI.MainMenu.States
{
    public class MainMenuStartState : MainMenuState 
    {
        private GameChallenge CurentCreateingGame;

        public MainMenuStartState()
        {
        }

        protected override void OnStart(params object[] args)
        {
 	        // Base must run first because it sets Controller, and every View access below reads
 	        // through Controller.
 	        base.OnStart(args);

            View.PlayerButtons.ProfileButton.onClick.AddListener(OpenProfile);
            View.PlayerButtons.FriendListButton.onClick.AddListener(OpenFriendList);
            View.PlayerButtons.LeaderBoardButton.onClick.AddListener(OpenLeaderboard);
            View.PlayerButtons.AchievementButton.onClick.AddListener(OpenAchievement);
            View.StartGameButtons.OnButtonPlayPressed += CreateGame;
            View.SettingsButton.onClick.AddListener(OnSettings);
            // The text-size group is rebuilt from scratch. It is cleared, then given the opponent
            // and player name texts of each active challenge item, and SetSizes runs once after
            // all of them are added.
            View.ConsistantTextSize.m_TextList.Clear();
            for (int i = 0; i < View.GameChallengeComponentsPool.Count; i++)
            {
                // Inactive pooled items are skipped here and in OnReleaseResources, so only
                // visible challenges get handlers and take part in sizing.
                if (View.GameChallengeComponentsPool[i].isActiveAndEnabled)
                {
                    View.ConsistantTextSize.m_TextList.Add(View.GameChallengeComponentsPool[i]._opponentName, View.GameChallengeComponentsPool[i]._playerName);
                    View.GameChallengeComponentsPool[i].TurnClick += OnChallengeClick;
                    View.GameChallengeComponentsPool[i].Remove += OnRemoveClick;
                    View.GameChallengeComponentsPool[i].Reject += OnRejectClick;
                }
            }
            View.ConsistantTextSize.SetSizes();
            
            // CreateGame shows this pop-up for random games, and its OnStartChallenge event leads
            // on to OnCreateChallengeMessage.
            View.SelectLanguagePopUp.OnStartChallenge += OnCreateChallengeMessage;

            // A default configuration is registered with InitializeInstance before Activate makes
            // Play Games the active Social platform.
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true;
            // Activate the Google Play Games platform
            PlayGamesPlatform.Activate();

            Debug.Log(Social.localUser.authenticated);

            // Starts scheduled updates with the arguments 1f and true so that OnScheduledUpdate
            // can keep checking for a ready ad. When no promotion is pending, nothing is
            // scheduled.
            if (AppModel.CurrentModelInstance.NeedShowPromotion)
                {
                    ScheduleUpdate(1f, true);
                }
        }

        #region Promotion


        /// <summary>
        /// Polls ad readiness on each tick. For example, if the ad is not ready on the first tick,
        /// nothing changes. If it is ready on the second, the flag is cleared and saved and the ad
        /// is shown. On the third tick the flag is false, so the update is unscheduled.
        /// </summary>
        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            if (AppModel.CurrentModelInstance.NeedShowPromotion)
            {

                Debug.Log("MainMenu Ads isReady: " + MonoSingleton<AdsManager>.Instance.isReady);
                Debug.Log("MainMenu Ads isReadyTO: " + MonoSingleton<AdsManager>.Instance.isReadyTo);
                if (MonoSingleton<AdsManager>.Instance.isReady)
                {
                    // The flag is cleared and saved before ShowAds, so the promotion is not
                    // offered again even if the ad is interrupted or the app closes while it
                    // plays.
                    AppModel.CurrentModelInstance.NeedShowPromotion = false;
                    AppModel.CurrentModelInstance.Save();
                    MonoSingleton<AdsManager>.Instance.ShowAds(OnAdsShow);
                }
                
            }
            else
            {
                UnscheduleUpdate();
            }
        }

        private void OnAdsShow(ShowResult result)
        {
            Debug.Log(EnumUtils.GetDescription(result));
            Debug.Log("End Promotion");
        }
        #endregion

        private void OnCloseSelectLanguage()
        {
            DeleteChallengeMessage deleteMatch = new DeleteChallengeMessage(CurentCreateingGame.Id, AppModel.CurrentModelInstance.Person.Id, VictoryReason.ManualTermination);
            MonoSingleton<HobApp>.Instance.DeleteMatch(deleteMatch).AddResponder(new Responder<StateCommand>(OnRemove));
            View.StartGameButtons.RandomGame.Button.interactable = true;
        }

        private void OnSettings()
        {
            Controller.LoadScene<SettingsSceneController>(SettingsGoTo.MainMenu);
        }

        /// <summary>
        /// Sends the same request as OnRemoveClick, differing only in the reason sent, which is
        /// VictoryReason.Reject.
        /// </summary>
        private void OnRejectClick(GameChallenge obj)
        {
            DeleteChallengeMessage deleteMatch = new DeleteChallengeMessage(obj.Id, AppModel.CurrentModelInstance.Person.Id, VictoryReason.Reject);
            MonoSingleton<HobApp>.Instance.DeleteMatch(deleteMatch).AddResponder(new Responder<StateCommand>(OnRemove));
        }

        /// <summary>
        /// Ends the challenge with ManualTermination on behalf of the current person. The reply
        /// goes to OnRemove, which redraws the view.
        /// </summary>
        private void OnRemoveClick(GameChallenge obj)
        {
            DeleteChallengeMessage deleteMatch = new DeleteChallengeMessage(obj.Id, AppModel.CurrentModelInstance.Person.Id, VictoryReason.ManualTermination);
            MonoSingleton<HobApp>.Instance.DeleteMatch(deleteMatch).AddResponder(new Responder<StateCommand>(OnRemove));
        }

        /// <summary>
        /// Ignores the reply's content and asks the controller to rebuild the view once the delete
        /// has been answered.
        /// </summary>
        private void OnRemove(StateCommand obj)
        {
            Controller.UpdateView();
        }

        /// <summary>
        /// Routes a tapped challenge by its type. For YourTurn, a non-zero recipient Turn opens the
        /// game directly; at zero, the challenge is first accepted in the sender's language and
        /// OnSuccess opens the game from the reply. Finished challenges show a dialog for the
        /// Reject and OpponentNotFound outcomes and otherwise open the game with the extra argument
        /// true. Any other type opens it with false.
        /// </summary>
        private void OnChallengeClick(GameChallenge challenge, GameChallengeType type, Person opponent)
        {
            if (type == GameChallengeType.YourTurn)
            {
                if(challenge.Recipient.Turn != 0)
                    Controller.LoadScene<GameSceneController>(challenge, opponent);
                else
                    MonoSingleton<HobApp>.Instance.AcceptMatch(new AcceptChallengeMessage(challenge.Id, challenge.Sender.Language)).AddResponder(new Responder<HobRemoteCommand>(OnSuccess, OnError));
            }
            else if (type == GameChallengeType.Finished)
            {
                if (challenge.VictoryReason == VictoryReason.Reject)
                {
                    // If the current player is the recorded winner of a rejected challenge, the
                    // opponent did the rejecting, so the message switches to the OpponentReject
                    // text formatted with the opponent's name.
                    string message = LocalizationUtils.YouReject;
                    if (challenge.WinnerId == AppModel.CurrentModelInstance.Person.Id)
                    {
                        message = string.Format(LocalizationUtils.OpponentReject, opponent.Name);
                    }

                    View.MessageDialog.ShowMessage(message);
                }
                else if (challenge.VictoryReason == VictoryReason.OpponentNotFound)
                {
                    View.MessageDialog.ShowMessage(LocalizationUtils.OpponetNotFound);
                }
                else
                {
                    Controller.LoadScene<GameSceneController>(challenge, opponent, true);
                }
            }
            else
            {
                Controller.LoadScene<GameSceneController>(challenge, opponent, false);
            }
        }

        /// <summary>
        /// Random games go through the language pop-up before any request is sent. Every other
        /// GameType opens the friends list instead.
        /// </summary>
        private void CreateGame(GameType obj)
        {
            if (obj == GameType.Random)
            {                
                View.SelectLanguagePopUp.Show();
            }
            else
            {
                Controller.LoadScene<FriendsList.FriendsSceneController>();
            }
        }

        /// <summary>
        /// Builds a create request from the current person, with no opponent and the model's game
        /// language; the incoming GameType is not used. The reply goes to OnSuccess and failures go
        /// to OnError.
        /// </summary>
        private void OnCreateChallengeMessage(GameType obj)
        {
            Person opponent = null;

            CreateChallengeMessage message = new CreateChallengeMessage(AppModel.CurrentModelInstance.Person, opponent) { Language = AppModel.CurrentModelInstance.Gamelanguage };
            MonoSingleton<HobApp>.Instance.CreateMatch(message).AddResponder(new Responder<HobRemoteCommand>(OnSuccess, OnError));
        }


        private void OnSuccessRefresh(StateCommand obj)
        {
            CreateChallengeResponseMessage response = (CreateChallengeResponseMessage)((HobRemoteCommand)obj).ResponseMessage;
            Controller.LoadScene<GameSceneController>(response.GameChallenge, response.Opponent, false, true);
        }

        private void OnErrorRefresh(StateCommand obj)
        {
            View.StartGameButtons.RandomGame.Button.interactable = true;
        }

        /// <summary>
        /// Re-enables the random-game button so the player can try again after a failed request.
        /// </summary>
        private void OnError(HobRemoteCommand obj)
        {
            View.StartGameButtons.RandomGame.Button.interactable = true;
        }

        /// <summary>
        /// Casts the reply to CreateChallengeResponseMessage. An opponent with a non-empty Id opens
        /// the game with two arguments. A null opponent or an empty Id takes the branch that passes
        /// false and true as extra arguments.
        /// </summary>
        private void OnSuccess(HobRemoteCommand command)
        {
            CreateChallengeResponseMessage response = (CreateChallengeResponseMessage)command.ResponseMessage;
            if (response.Opponent != null && !string.IsNullOrEmpty(response.Opponent.Id))
            {
                Controller.LoadScene<GameSceneController>(response.GameChallenge, response.Opponent);
            }
            else
            {
                Controller.LoadScene<GameSceneController>(response.GameChallenge, response.Opponent, false, true);
            }
        }

        private void OpenProfile()
        {
            Controller.LoadScene<ProfileSceneController>();
        }

        private void OpenFriendList()
        {
            Controller.LoadScene<FriendsList.FriendsSceneController>();
        }

        private void OpenLeaderboard()
        {
            Controller.ShowLeaderboard();
        }

        private void ShowLeaderboard()
        {
        }
        
        private void OpenAchievement()
        {
            Controller.ShowAchievements();
        }

        private void OnInitSuccessAchivements(StateCommand result)
        {
        }

        /// <summary>
        /// Mirrors OnStart so each subscription made there is removed. Without this, starting the
        /// state again would attach the same handlers a second time and each click would run twice.
        /// The pool loop repeats the isActiveAndEnabled check used in OnStart.
        /// </summary>
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            View.PlayerButtons.ProfileButton.onClick.RemoveListener(OpenProfile);
            View.PlayerButtons.FriendListButton.onClick.RemoveListener(OpenFriendList);
            View.PlayerButtons.LeaderBoardButton.onClick.RemoveListener(OpenLeaderboard);
            View.PlayerButtons.AchievementButton.onClick.RemoveListener(OpenAchievement);
            View.StartGameButtons.OnButtonPlayPressed -= CreateGame;
            View.SelectLanguagePopUp.OnStartChallenge -= OnCreateChallengeMessage;
            View.SettingsButton.onClick.RemoveListener(OnSettings);
            
            for (int i = 0; i < View.GameChallengeComponentsPool.Count; i++)
            {
                if (View.GameChallengeComponentsPool[i].isActiveAndEnabled)
                {
                    View.GameChallengeComponentsPool[i].TurnClick -= OnChallengeClick;
                    View.GameChallengeComponentsPool[i].Remove -= OnRemoveClick;
                    View.GameChallengeComponentsPool[i].Reject -= OnRejectClick;
                }
            }
        }
    }
}
