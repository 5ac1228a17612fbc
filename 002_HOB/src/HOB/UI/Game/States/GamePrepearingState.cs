/*
 * Prepares a round. It clears the category inputs, hides the report screen, subscribes to
 * NextRound and sends OnReadyToNextLevel to the server. When the next-round message arrives it
 * hides the waiting bar, shows the game screen with the stop button enabled, stores the letter,
 * labels the categories and moves to WaitingForTurnState. The subscription is removed on release.
 */
namespace HOB.UI.Game.States
{
    using System;
    using Domain;
    using SyroLio.Core;
    using Net;
    using Commands;
    using New;
    using Net.Commands;
    using Net.Messages.NextRound;
    using Models;
    using Configs;
    using Components;
    using UnityEngine;

    public class GamePrepearingState : GameState
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            for (int i = 0; i < this.View.GameScreenComponent.categories.Length; i++)
            {
                View.GameScreenComponent.categories[i].Input.text = string.Empty;
            }

            this.View.GameReportScreenComponent.gameObject.SetActive(false);

            // Subscribing before sending the request means the handler is already attached when
            // the next-round message arrives.
            MonoSingleton<HobApp>.Instance.NextRound += this.OnNextRound;
            MonoSingleton<HobApp>.Instance.Execute(OperationCode.OnReadyToNextLevel).AddResponder(
                            new Responder<HobRemoteCommand>(this.OnOperationSuccess, this.OnOperationFault));
        }

        private void OnNextRound(NextRoundMessage message)
        {
            Debug.Log("Letter from server " + message.Letter);

            View.WaitingBar.SetActive(false);
            View.GameScreenComponent.gameObject.SetActive(true);
            View.GameScreenComponent.stopButton.interactable = true;

            GetLetter(message.Letter);
            
            this.Controller.StateMachine.ApplyState<WaitingForTurnState>();
        }

        private void OnOperationSuccess(StateCommand command)
        {
            return;
        }

        private void OnOperationFault(StateCommand command)
        {

        }

        public void GetLetter(string letter)
        {
            this.Model.Letter = letter;

            // Pads the list to four entries and reuses existing ones, so the loop below always has
            // at least four to label.
            while (this.Model.currentWords.Count < 4)
            {
                this.Model.currentWords.Add(new Words());
            }
            for (int i = 0; i < this.Model.currentWords.Count; i++)
			{
                // Each index is cast to Category, so entries 0 to 3 get Category values 0 to 3.
                // The categories array needs at least as many entries as currentWords.
                Category category = (Category)i;
                this.Model.currentWords[i].category = category;
                this.View.GameScreenComponent.categories[i].Label.text = category.ToString();
            }
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            MonoSingleton<HobApp>.Instance.NextRound -= this.OnNextRound;
        }
    }
}
