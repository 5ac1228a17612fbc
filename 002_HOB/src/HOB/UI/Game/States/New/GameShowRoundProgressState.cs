/*
 * Shows the per-round score table for both players of a challenge, then waits for Next or Home.
 * args[0] is the GameChallenge. When more args are given, args[1] is the VictoryReason, args[2]
 * the winner id and args[3] whether to show the result text; the screen then shows the match
 * result and Next is disabled. Next reconnects if needed before starting a new game, and a failed
 * reconnect goes home.
 */
using HOB.Domain;
using HOB.UI.Game.Commands;
using HOB.Utills;
using System;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.UI;

namespace HOB.UI.Game.States.New
{
    public class GameShowRoundProgressState : GameState
    {
        private GameChallenge _challenge;

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            View.TopBar.SetActive(false);
            _challenge = (GameChallenge) args[0];

            var player = _challenge.GetPlayer(AppModel.CurrentModelInstance.Person.Id);


            // The opponent starts as the sender and becomes the recipient when the recipient is
            // not the local player.
            GameChallangePerson opponent = _challenge.Sender;

            if (_challenge.Recipient.PersonId != AppModel.CurrentModelInstance.Person.Id)
            {
                opponent = _challenge.Recipient;
            }

            View.ProgressScreen.gameObject.SetActive(true);

            // Builds one row per round. A score of -1 marks a round with no score yet. With
            // player.Turn = 1 and Scores = [10], row 0 gets 10 and is finished, row 1 gets -1 and
            // is current, and row 2 gets -1 and is closed.
            for (int i = 0; i < View.ProgressScreen.Progreses.Length; i++)
            {
                var progressInfo = new PlayerProgressInfo
                {
                    PlayerScore = i >= player.Scores.Count ? -1 : player.Scores[i]
                };
                if (opponent != null)
                {
                    progressInfo.OpponentScore = i >= opponent.Scores.Count ? -1 : opponent.Scores[i];
                }
                // The three flags split rows into rounds played, the round in progress and rounds
                // not yet reached, all relative to the player's turn count.
                progressInfo.isClosed = player.Turn < i;
                progressInfo.isCurrentRound = player.Turn == i;
                progressInfo.isFinished = i < player.Turn;
                View.ProgressScreen.Progreses[i].Model = progressInfo;
            }
            

            View.ProgressScreen.PlayerTotalScore.text = player.Score.ToString();
            if (opponent != null)
            {
                View.ProgressScreen.OpponentTotalScore.text = opponent.Score.ToString();
            }
            else
            {
                // With no opponent yet, the opponent total shows 0.
                View.ProgressScreen.OpponentTotalScore.text = "0";
            }
            View.ProgressScreen.Next.onClick.AddListener(OnNext);
            View.ProgressScreen.HomeButton.onClick.AddListener(OnHome);

            // Extra arguments mean the match is over: the result text is shown and Next is
            // disabled so only Home can be pressed.
            View.ProgressScreen.VictoryReasone.gameObject.SetActive(args.Length > 1);
            if (args.Length > 1)
            {
                View.ProgressScreen.Next.interactable = false;
                VictoryReason reason = (VictoryReason)args[1];
                String winnerId = (string)args[2];
                bool showReason = (bool)args[3];
                if (showReason)
                {
                    // A winning local player gets green text, a losing one red, and a draw yellow.
                    // A reason other than MuchScore or Draw shows the "left" texts instead of won or
                    // lost.
                    if (reason != VictoryReason.Draw)
                    {
                        if (winnerId == AppModel.CurrentModelInstance.Person.Id)
                        {
                            View.ProgressScreen.VictoryReasone.color = Color.green;
                            if (reason == VictoryReason.MuchScore)
                            {
                                View.ProgressScreen.VictoryReasone.text = LocalizationUtils.YouWon;
                            }
                            else
                            {
                                View.ProgressScreen.VictoryReasone.text = LocalizationUtils.OpponentLeft;
                            }
                        }
                        else 
                        {
                            View.ProgressScreen.VictoryReasone.color = Color.red;
                            if (reason == VictoryReason.MuchScore)
                            {
                                View.ProgressScreen.VictoryReasone.text = LocalizationUtils.YouLoose;
                            }
                            else
                            {
                                View.ProgressScreen.VictoryReasone.text = LocalizationUtils.YouLeft;
                            }
                        }
                    }
                    else
                    {
                        View.ProgressScreen.VictoryReasone.color = Color.yellow;
                        View.ProgressScreen.VictoryReasone.text = LocalizationUtils.Draw;
                    }
                }
                else
                {
                    View.ProgressScreen.VictoryReasone.text = string.Empty;
                }
            }
            // Plays the progress screen's entry animation after all rows and texts are set.
            Controller.StateMachine.Execute<AnimateStartScreenCommand>(View.ProgressScreen);
        }

        private void OnHome()
        {
            Controller.OnHome();
        }

        /// <summary>
        /// Reconnects first if the connection is down, so the next game always starts connected.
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
            Controller.StateMachine.ApplyState<GameInitializationState>();
        }

        private void OnError(StateCommand obj)
        {
            Controller.OnHome();
        }

        /// <summary>
        /// Hides the screen and removes both listeners so that a repeated visit does not add
        /// duplicate handlers.
        /// </summary>
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            
            View.ProgressScreen.gameObject.SetActive(false);
            View.ProgressScreen.Next.onClick.RemoveListener(OnNext);
            View.ProgressScreen.HomeButton.onClick.RemoveListener(OnHome);
        }
    }
}
