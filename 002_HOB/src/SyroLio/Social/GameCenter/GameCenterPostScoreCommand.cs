/*
 * Posts a score to a leaderboard after authenticating. OnStart reads the leaderboard id and score
 * from args and starts authentication, which triggers the report. The command finishes with the
 * report's result, or false if authentication fails.
 */
using SyroLio.Core;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace SyroLio.Social.GameCenter
{
	public sealed class GameCenterPostScoreCommand : MonoCommand<GameCenterPostScoreCommand>
	{
		private string _leaderboardId;
		private int _score;

		protected override void OnStart(object[] args)
		{
			_leaderboardId = args[0].ToString();
			// args[1] must be a boxed int; any other type throws on unboxing.
			_score = (int) args[1];

			var command = MonoCommand.Execute<GameCenterAuthenticateCommand>();
			command.AsyncToken.AddResponder(new Responder<StateCommand>(OnGameCenterAuthenticateResult, OnGameCenterAuthenticateFault));
		}

		private void OnGameCenterAuthenticateResult(StateCommand command)
		{
			UnityEngine.Social.ReportScore(_score, _leaderboardId, OnLeaderboardUpdated);
		}

		private void OnGameCenterAuthenticateFault(StateCommand command)
		{
			FinishCommand(false);
		}

		private void OnLeaderboardUpdated(bool result)
		{
			FinishCommand(result);
		}
	}
}
