/*
 * Opens the leaderboard screen after authentication and finishes false when authentication fails;
 * it ignores any arguments.
 */
using SyroLio.Core;
using UnityEngine;

namespace SyroLio.Social.GameCenter
{
	public sealed class GameCenterShowLeaderboardCommand : MonoCommand<GameCenterShowLeaderboardCommand>
	{
		protected override void OnStart(object[] args)
		{
			var command = MonoCommand.Execute<GameCenterAuthenticateCommand>();
			command.AsyncToken.AddResponder(new Responder<StateCommand>(OnGameCenterAuthenticateResult, OnGameCenterAuthenticateFault));
		}

		private void OnGameCenterAuthenticateResult(StateCommand command)
		{
			UnityEngine.Social.ShowLeaderboardUI();
			// Success means only that the screen was requested; the command does not wait for it
			// to close.
			FinishCommand(true);
		}

		private void OnGameCenterAuthenticateFault(StateCommand command)
		{
			FinishCommand(false);
		}
	}
}
