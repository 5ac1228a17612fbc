/*
 * Shows the Google Play achievements screen once authentication succeeds and finishes true
 * straight after the request. A failed authentication finishes false.
 */
using GooglePlayGames;
using SyroLio.Core;

namespace SyroLio.Social.GooglePlay
{
	public sealed class GooglePlayShowAchievementsCommand : StateCommand
	{
		protected override void OnStart(object[] args)
		{
			var command = MonoCommand.Execute<GooglePlayAuthenticateCommand>();
			command.AsyncToken.AddResponder(new Responder<StateCommand>(OnAuthenticateResult, OnAuthenticateFault));
		}

		private void OnAuthenticateResult(StateCommand command)
		{
			PlayGamesPlatform.Instance.ShowAchievementsUI();
			// Does not wait for the screen to close.
			FinishCommand(true);
		}

		private void OnAuthenticateFault(StateCommand command)
		{
			FinishCommand(false);
		}
	}
}
