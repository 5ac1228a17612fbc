/*
 * Shows the end-of-game report. The arguments are the victory reason, the winner id and an
 * optional answer list. With only two arguments a fixed win message for a disconnected opponent is
 * shown. Otherwise it fills the answer rows and a green win, red loss or yellow draw text, and
 * sets a particle flag on a win or loss. ShowView then shows a disabled home button. When the
 * report animation command completes, the model is committed and the button is enabled. Pressing
 * it goes home and may show an ad.
 */
namespace HOB.UI.Game.States
{
    using System.Collections.Generic;
    using Configs;
    using Domain;
    using Net;
    using Net.Commands;
    using SyroLio.Core;
    using Commands;
    using HOB.UI.Game.Components;
    using HOB.Utills;
    using UnityEngine;
    using UnityEngine.Advertisements;

    public class GameOverState : GameState
    {
        private VictoryReason _vict;
        private string _winnerId;

        private bool _winParticle;
        private bool _loseParticle;
        
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            this._winParticle = false;
            this._loseParticle = false;

            this.View.LetterGame.SetLetter(Model.Letter, null);
            this.View.LetterReport.SetLetter(Model.Letter, null);

            this.View.GameReportScreenComponent.gameObject.SetActive(true);
            this.View.GameScreenComponent.gameObject.SetActive(false);

            this.View.WaitingBar.SetActive(false);

            // Both leading arguments are required, and their casts fail if the types differ.
            this._vict = (VictoryReason)args[0];
            this._winnerId = (string)args[1];

            var answers = args.Length > 2 ? (List<Answer>)args[2] : null;

            if (args.Length <= 2)
            {
                View.GameReportScreenComponent.time.color = Color.green;
                View.GameReportScreenComponent.time.text = "You won!";
                this.View.GameReportScreenComponent.score.text = "Opponent was disconnected ";
                this.View.GameReportScreenComponent.opponent.text = "Opponent Score: " + this.Model.OpponentScore.ToString("F2");
            }
            else
            {
                // Every row is hidden first, then one row is shown per answer. The answer list
                // must not hold more entries than there are rows, because rows are indexed
                // directly.
                for (int i = 0; i < this.View.GameReportScreenComponent.answerElements.Length; i++)
                {
                    this.View.GameReportScreenComponent.answerElements[i].gameObject.SetActive(false);
                }

                for (int i = 0; i < answers.Count; i++)
                {
                    this.View.GameReportScreenComponent.answerElements[i].gameObject.SetActive(true);
                    this.View.GameReportScreenComponent.answerElements[i].Model = answers[i];
                }
                
                if (this._vict != VictoryReason.Draw)
                {
                    // The local person is the winner when their id matches the winner id.
                    if (this._winnerId == AppModel.CurrentModelInstance.Person.Id)
                    {
                        this.View.GameReportScreenComponent.time.color = Color.green;

                        // A MuchScore reason gives a won or lost text. Any other non-draw reason
                        // is treated as a player leaving, and the opponent text is hidden.
                        if (this._vict == VictoryReason.MuchScore)
                        {
                            this.View.GameReportScreenComponent.time.text = LocalizationUtils.YouWon;
                        }
                        else
                        {
                            this.View.GameReportScreenComponent.time.text = LocalizationUtils.OpponentLeft;
                            this.View.GameReportScreenComponent.opponent.gameObject.SetActive(false);
                        }

                        this._winParticle = true;
                    }
                    else
                    {
                        this.View.GameReportScreenComponent.time.color = Color.red;

                        if (this._vict == VictoryReason.MuchScore)
                        {
                            this.View.GameReportScreenComponent.time.text = LocalizationUtils.YouLoose;
                        }
                        else
                        {
                            this.View.GameReportScreenComponent.time.text = LocalizationUtils.YouLeft;
                            this.View.GameReportScreenComponent.opponent.gameObject.SetActive(false);
                        }

                        this._loseParticle = true;
                    }
                }
                else
                {
                    this.View.GameReportScreenComponent.time.color = Color.yellow;
                    this.View.GameReportScreenComponent.time.text = LocalizationUtils.Draw;
                }

                this.View.GameScreenComponent.gameObject.SetActive(false);
            }

            // The previous scores are zeroed before the report animation command receives the
            // model.
            this.Model.PrevOpponentScore = 0;
            this.Model.PrevScore = 0;

            // Runs after the texts are filled. It hides them along with the lower panel and the
            // small buttons, and shows only the big home button.
            this.ShowView();

            this.Controller.StateMachine.Execute<AnimateReportScreenCommand>(this.View.GameReportScreenComponent, this.Model, true).AsyncToken.AddResponder(new Responder<StateCommand>(this.OnAnimate));
        }
        
        private void ShowView()
        {
            this.View.GameReportScreenComponent.DownPanel.SetActive(false);
            this.View.GameReportScreenComponent.time.gameObject.SetActive(false);
            this.View.GameReportScreenComponent.opponent.gameObject.SetActive(false);
            this.View.GameReportScreenComponent.score.gameObject.SetActive(false);
            this.View.GameReportScreenComponent.homeSmallButton.gameObject.SetActive(false);
            this.View.GameReportScreenComponent.replayButton.gameObject.SetActive(false);
            
            this.View.GameReportScreenComponent.homeBigButton.gameObject.SetActive(true);
            // Added on every state start and removed in OnReleaseResources, so listeners do not
            // pile up across games.
            this.View.GameReportScreenComponent.homeBigButton.onClick.AddListener(this.OnReplay);
            // The button stays disabled until OnAnimate runs after the report animation.
            this.View.GameReportScreenComponent.homeBigButton.interactable = false;
            
            this.View.GameReportScreenComponent.gameObject.SetActive(true);

            this.View.LetterReport.Scale();
        }

        private void OnAnimate(StateCommand obj)
        {
            this.Model.SetChangedAndCommit();
            this.View.GameReportScreenComponent.homeBigButton.interactable = true;
        }

        private void OnAdsShow(ShowResult obj)
        {
           
        }

        private void OnReplay()
        {
            // Home is requested first. If an ad is ready, the promotion flag is cleared and the ad
            // is shown.
            this.Controller.OnHome();

            if (MonoSingleton<AdsManager>.Instance.isReady)
            {
                AppModel.CurrentModelInstance.NeedShowPromotion = false;
                MonoSingleton<AdsManager>.Instance.ShowAds(this.OnAdsShow);
            }
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            this.View.GameReportScreenComponent.homeBigButton.onClick.RemoveListener(this.OnReplay);
        }
    }
}
