/*
 * Submits a score to a Google Play leaderboard. OnStart captures the leaderboard id and score and
 * starts authentication, and the score is reported only once authentication succeeds.
 */
using SyroLio.Core;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using PlayGamesPlatform = GooglePlayGames.PlayGamesPlatform;

namespace SyroLio.Social.GooglePlay
{
	public sealed class GooglePlayPostScoreCommand : StateCommand
	{
		private string _leaderboardId;
		private int _score;

		protected override void OnStart(object[] args)
		{
			_leaderboardId = args[0].ToString();
			// args[1] must be a boxed int; other numeric types throw on unboxing.
			_score = (int) args[1];

			var command = MonoCommand.Execute<GooglePlayAuthenticateCommand>();
			command.AsyncToken.AddResponder(new Responder<StateCommand>(OnGooglePlayAuthenticateResult, OnGooglePlayAuthenticateFault));
		}

		private void OnGooglePlayAuthenticateResult(StateCommand command)
		{
			PlayGamesPlatform.Instance.ReportScore(_score, _leaderboardId, OnLeaderboardUpdated);
		}

		private void OnGooglePlayAuthenticateFault(StateCommand command)
		{
			FinishCommand(false);
		}

		private void OnLeaderboardUpdated(bool result)
		{
			// The command's success mirrors the platform's report result.
			FinishCommand(result);
		}
	}
}
