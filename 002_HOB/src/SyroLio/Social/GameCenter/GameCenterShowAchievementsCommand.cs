/*
 * Opens the platform achievements screen once the user is authenticated, or finishes false if
 * authentication fails.
 */
using SyroLio.Core;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace SyroLio.Social.GameCenter
{
	public class GameCenterShowAchievementsCommand : StateCommand
	{
		protected override void OnStart(object[] args)
		{
			var command = MonoCommand.Execute<GameCenterAuthenticateCommand>();
			command.AsyncToken.AddResponder(new Responder<StateCommand>(OnGameCenterAuthenticateResult, OnGameCenterAuthenticateFault));
		}

		private void OnGameCenterAuthenticateResult(StateCommand command)
		{
			UnityEngine.Social.ShowAchievementsUI();
			// Finishes true right after asking for the screen, without waiting for it to close.
			FinishCommand(true);
		}

		private void OnGameCenterAuthenticateFault(StateCommand command)
		{
			FinishCommand(false);
		}
	}
}
