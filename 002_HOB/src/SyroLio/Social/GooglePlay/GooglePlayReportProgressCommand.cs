/*
 * Reports achievement progress to Google Play Games after authentication, finishing with the
 * platform's result, or false when authentication fails.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace SyroLio.Social.GooglePlay
{
	public sealed class GooglePlayReportProgressCommand : StateCommand
	{
		private string _achievementId;
		private float _progress;

		protected override void OnStart(object[] args)
		{
			// args[0] becomes the id through ToString, so a null entry throws; args[1] must be a
			// boxed float, as GooglePlayManager passes it.
			_achievementId = args[0].ToString();
			_progress = (float) args[1];

			var command = MonoCommand.Execute<GooglePlayAuthenticateCommand>();
			command.AsyncToken.AddResponder(new Responder<StateCommand>(OnGooglePlayAuthenticateResult,
			                                                            OnGooglePlayAuthenticateFault));
		}

		private void OnGooglePlayAuthenticateResult(StateCommand command)
		{
			PlayGamesPlatform.Instance.ReportProgress(_achievementId, _progress, OnAchievementUpdated);
		}

		private void OnGooglePlayAuthenticateFault(StateCommand command)
		{
			FinishCommand(false);
		}

		private void OnAchievementUpdated(bool result)
		{
			FinishCommand(result);
		}
	}
}
