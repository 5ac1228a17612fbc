/*
 * Opens the Google Play leaderboard screen after authentication, either for one leaderboard or
 * without an id.
 */
using GooglePlayGames;
using SyroLio.Core;

namespace SyroLio.Social.GooglePlay
{
	public sealed class GooglePlayShowLeaderboardCommand : StateCommand
	{
		private string _leaderboardId;

		protected override void OnStart(object[] args)
		{
			// An optional first argument names the leaderboard; a null entry or empty args leaves
			// the id null.
			if (args.Length > 0)
			{
				_leaderboardId = (string) args[0];
			}

			var command = MonoCommand.Execute<GooglePlayAuthenticateCommand>();
			command.AsyncToken.AddResponder(new Responder<StateCommand>(OnAuthenticateResult, OnAuthenticateFault));
		}

		private void OnAuthenticateResult(StateCommand command)
		{
			// A null id selects the overload without an id.
			if (_leaderboardId != null)
			{
				PlayGamesPlatform.Instance.ShowLeaderboardUI(_leaderboardId);
			}
			else
			{
				PlayGamesPlatform.Instance.ShowLeaderboardUI();
			}
			FinishCommand(true);
		}

		private void OnAuthenticateFault(StateCommand command)
		{
			FinishCommand(false);
		}
	}
}
