/*
 * Prepares and plays one round. It clears the inputs and shows the round letter, and once the
 * letter animation ends it asks the server to start the challenge. It then runs GameTurnCommand
 * with the seconds the server returned and sends the finished answers as an update message. The
 * server's turn response is turned into scores, answer results and profile updates. The flow then
 * moves to GameOverState or GameReportState. On a failed update it either leaves the scene or
 * shows a connection error popup.
 */
using HOB.Domain;
using HOB.Net;
using HOB.Net.Commands;
using HOB.Net.Messages;
using HOB.Net.Messages.GameChallange;
using HOB.Net.Messages.Move;
using HOB.Net.Messages.Turn;
using HOB.UI.Game.Components;
using HOB.UI.Game.Configs;
using HOB.Utills;
using SyroLio.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HOB.UI.Game.States.New
{
    public class GamePrepeareState : GameState
    {

        /// <summary>
        /// The local player's submitted answers, kept so OnTurnResponse can pair them with the
        /// server's per-category results.
        /// </summary>
        private MoveInfo _message;
        
        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
		    SoundManager.Instance.PlayMusic(MusicTheme.GameSound);
            View.GameScreenComponent.stopButton.interactable = false;

            for (int i = 0; i < View.GameScreenComponent.categories.Length; i++)
            {
                View.GameScreenComponent.categories[i].Input.text = string.Empty;
            }

            View.GameReportScreenComponent.gameObject.SetActive(false);
            View.WaitingBar.SetActive(false);
            View.GameScreenComponent.gameObject.SetActive(true);
            SetLetter();


            // Closing the connection error popup shown by OnTurnError disconnects and restarts
            // from the splash scene.
            View.ConnectionErrorPopUp.ClosePopUp += CloseConnectionErrorPopup;
        }





        /// <summary>
        /// Called when the start challenge request succeeds. It enables the stop button and starts
        /// the timed turn.
        /// </summary>
        private void OnStartChallenge(HobRemoteCommand obj)
        {

            View.GameScreenComponent.stopButton.interactable = true;
            var seconds = ((StartChallengeResponseMessage)obj.ResponseMessage).SecondsLeft;
            Debug.Log(seconds);
            // If the stored LastErrorChallenge is this challenge, the player gets the full 60
            // seconds instead of the server's remaining time, and the marker is cleared and saved
            // so this happens only once.
            if (MonoSingleton<AppController>.Instance.Model.LastErrorChallenge != null &&
                MonoSingleton<AppController>.Instance.Model.LastErrorChallenge.Id.Equals(Controller.Challenge.Id))
            {
                seconds = 60;
                MonoSingleton<AppController>.Instance.Model.LastErrorChallenge = null;
                MonoSingleton<AppController>.Instance.Model.Save();
            }
            Controller.StateMachine.Execute<GameTurnCommand>(seconds).AsyncToken.AddResponder(
                new Responder<StateCommand>(OnPlayerTurnFinished));
        }



        private void OnPlayerTurnFinished(StateCommand command)
        {
            _message = ((GameTurnCommand)command).PerformedTurn;
            // The submitted turn number is one past the player's current turn in the challenge,
            // e.g. 2 after two played rounds.
            _message.Turn = Controller.Challenge.GetPlayer(AppModel.CurrentModelInstance.Person.Id).Turn + 1;
            var challengeId = Controller.Challenge.Id;
            MonoSingleton<HobApp>.Instance.UpdateMatch(new UpdateChallengeMessage(challengeId, _message, AppModel.CurrentModelInstance.Person.Id)).AddResponder(new Responder<StateCommand>(OnTurnResponse, OnTurnError));
        }

        /// <summary>
        /// A FaultMessage with InvalidRoom logs the player out and goes to the splash scene, and any
        /// other fault code goes to the main menu. If the response is not a fault message, the
        /// casts throw and the catch stores this challenge as LastErrorChallenge and shows the
        /// connection error popup.
        /// </summary>
        private void OnTurnError(StateCommand obj)
        {
            try
            {
                ErrorCode errorType = ((FaultMessage)((HobRemoteCommand)obj).ResponseMessage).Code;
                if (errorType == ErrorCode.InvalidRoom)
                {
                    MonoSingleton<HobApp>.Instance.Peer.Disconnect();
                    AppModel.CurrentModelInstance.LogOut();
                    Controller.LoadScene<Splash.SplashSceneController>();
                }
                else
                {
                    Controller.LoadScene<MainMenu.MainMenuSceneController>();
                }
            }
            catch (Exception)
            {
                AppModel.CurrentModelInstance.LastErrorChallenge = Controller.Challenge;
                AppModel.CurrentModelInstance.Save();
                View.ConnectionErrorPopUp.Show();
            }
        }

        private void CloseConnectionErrorPopup()
        {
            MonoSingleton<HobApp>.Instance.Peer.Disconnect();
            Controller.LoadScene<Splash.SplashSceneController>();
        }

        private void OnTurnResponse(StateCommand command)
        {
            var message = (TurnResponseMessage)((HobRemoteCommand)command).ResponseMessage;
            View.WaitingBar.SetActive(false);
            // Pairs each submitted answer with its category result for the report screens.
            var answers = Controller.GetAnswers(_message.Country, _message.City, _message.Fruit, _message.Animal, message.CountryResult, message.CityResult, message.FruitResult, message.AnimalResult);
            // Round result is the sum of the four category results times the multiplier, e.g. (10
            // + 0 + 5 + 10) * 2 = 50.
            var result = (message.AnimalResult + message.CityResult + message.CountryResult + message.FruitResult) * message.Multiplier;
            
            GameChallangePerson player = null;
            GameChallangePerson opponent = null;
            // Works out which side of the challenge is the local player; opponent stays null while
            // there is no recipient yet.
            if (AppModel.CurrentModelInstance.Person.Id == message.Challenge.Sender.PersonId)
            {
                player = message.Challenge.Sender;
                opponent = message.Challenge.Recipient;
            }
            else if (message.Challenge.Recipient != null &&
                     AppModel.CurrentModelInstance.Person.Id == message.Challenge.Recipient.PersonId)
            {
                player = message.Challenge.Recipient;
                opponent = message.Challenge.Sender;
            }

            // Keeps the previous totals before overwriting them with the server's totals.
            Model.PrevScore = Model.Score;
            Model.PrevOpponentScore = Model.OpponentScore;
            Model.Score = player.Score;
            Model.OpponentScore = opponent == null ? 0 : opponent.Score;

       
            var needShowAd = false;
            if (message.Challenge.Recipient != null)
            {
                // True only when both players have played the same number of turns, i.e. the round
                // is complete for both.
                needShowAd = Mathf.Abs(message.Challenge.Sender.Turn - message.Challenge.Recipient.Turn) == 0;
            }

            string winnerId = String.Empty;

            

            AppModel.CurrentModelInstance.PersonProfile = message.Profile;
            Leaderboards.SendLeaderboards(message.Profile);

            Achivements.ReportProgress(message.Multiplier > 1, _message.TimeLeft);

            // Replaces the local challenge with the server's copy so later turn numbers and scores
            // come from it.
            Controller.Challenge = message.Challenge;

		    // From turn 3 on, the promotion flag is saved. At the call, needShowAd is passed as
		    // showButton and the last bool is passed as showAd.
		    if (player.Turn >= 3) 
		    {
				AppModel.CurrentModelInstance.NeedShowPromotion = true;
				AppModel.CurrentModelInstance.Save();
			    LoadReportScene(opponent, message,player,winnerId,answers,result, needShowAd, true);
		    }
		    else
		    {
				LoadReportScene(opponent, message,player,winnerId,answers,result, needShowAd, false);
			}
        }

        private void LoadReportScene(GameChallangePerson Opponent, TurnResponseMessage turnResponse, GameChallangePerson Player, string WinnerId, List<Answer> answers, float result, bool showButton, bool showAd)
        {
            // The match ends only when an opponent exists and the challenge reports it is
            // finished; otherwise the round report is shown.
            if (Opponent != null && turnResponse.Challenge.IsGameFinished())
            {
                VictoryReason victoryReason;
                // Equal totals are a draw; otherwise the winner id is the player with the higher
                // total.
                if (Player.Score == Opponent.Score)
                {
                    victoryReason = VictoryReason.Draw;
                }
                else
                {
                    WinnerId = Player.Score > Opponent.Score ? Player.PersonId : Opponent.PersonId;
                    victoryReason = VictoryReason.MuchScore;
                }
                View.GameReportScreenComponent.DownPanel.SetActive(false);
                Controller.StateMachine.ApplyState<GameOverState>(victoryReason, WinnerId, answers, turnResponse.Multiplier);
            }
            else
            {
                Controller.StateMachine.ApplyState<GameReportState>(answers, result, turnResponse.Multiplier, showButton, showAd);
            }
        }

        /// <summary>
        /// The game letter's callback starts the challenge request, so the timer cannot begin
        /// before the letter has been shown.
        /// </summary>
        public void SetLetter()
        {
            Debug.LogError(Model.Letter);
            View.LetterGame.SetLetter(Model.Letter,() => OnShowLetter());
            View.LetterReport.SetLetter(Model.Letter, null);

            // Pads the word list to at least four entries so each category input has a matching
            // entry.
            while (Model.currentWords.Count < 4)
            {
                Model.currentWords.Add(new Models.Words());
            }

            for (int i = 0 ; i < Model.currentWords.Count; i++)
            {
                // The list index is cast to Category, so entry i and input i share the same
                // category.
                Category category = (Category)i;
                Model.currentWords[i].category = category;
                View.GameScreenComponent.categories[i].Label.text = category.ToText();
            }

            View.LetterGame.Scale();
        }

        private void OnShowLetter()
        {
            MonoSingleton<HobApp>.Instance.StartChallenge(new StartChallengeMessage(Controller.Challenge.Id, AppModel.CurrentModelInstance.Person.Id)).
                AddResponder(new Responder<HobRemoteCommand>(OnStartChallenge));
        }
    }
}
