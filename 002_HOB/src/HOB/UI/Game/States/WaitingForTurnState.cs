/*
 * Runs the local player's timed turn through GameTurnCommand and listens to the app's turn
 * response event while active. The event handler, the turn-finished responder and OnSuccess have
 * empty bodies, so neither the turn result nor the opponent's response changes any state here. The
 * subscription made in OnStart is removed in OnReleaseResources so the handler does not outlive
 * the state.
 */
using HOB.Net;
using HOB.Net.Commands;
using HOB.Net.Messages.GameChallange;
using HOB.Net.Messages.Turn;
using HOB.Utills;
using SyroLio.Core;
using UnityEngine;

namespace HOB.UI.Game.States
{
    public class WaitingForTurnState : GameState
    {
        
        private bool _isUserMakeHisTurn;
        private bool _isOpponentMakeHisTurn;
        private float _result;

        private TurnMessage _message;
        private TurnResponseMessage _response;
        private float _multip;
        

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            Debug.Log("WaitingForTurnState");
            
            
            MonoSingleton<HobApp>.Instance.TurnResponse += OnTurnResponse;
            Controller.StateMachine.Execute<GameTurnCommand>(Model.Letter).AsyncToken.AddResponder(new Responder<StateCommand>(OnLocalPlayerTurnFinished));

        }

        private void OnTurnResponse(TurnResponseMessage message)
        {
            
        }

        private void OnLocalPlayerTurnFinished(StateCommand command)
        {
        }

        private void OnSuccess(StateCommand obj)
        {

        }

        
        

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            MonoSingleton<HobApp>.Instance.TurnResponse -= OnTurnResponse;
        }
    }
}
