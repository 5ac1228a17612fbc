/*
 * Reports progress on one achievement after authenticating, finishing with the result the Social
 * API returns, or false when authentication fails.
 */
using SyroLio.Core;
using UnityEngine;

namespace SyroLio.Social.GameCenter
{
	public sealed class GameCenterReportProgressCommand : StateCommand
	{
		private string _achievementId;
		private float _progress;

		/// <summary>
		/// Expects args[0] as the achievement id, any non-null object turned into text with
		/// ToString, and args[1] as a boxed float; a boxed double or int throws on unboxing.
		/// </summary>
		protected override void OnStart(object[] args)
		{
			_achievementId = args[0].ToString();
			_progress = (float) args[1];

			var command = MonoCommand.Execute<GameCenterAuthenticateCommand>();
			command.AsyncToken.AddResponder(new Responder<StateCommand>(OnGameCenterAuthenticateResult,
			                                                            OnGameCenterAuthenticateFault));
		}

		private void OnGameCenterAuthenticateResult(StateCommand command)
		{
			UnityEngine.Social.ReportProgress(_achievementId, _progress, OnAchievementUpdated);
		}

		private void OnGameCenterAuthenticateFault(StateCommand command)
		{
			FinishCommand(false);
		}

		private void OnAchievementUpdated(bool result)
		{
			FinishCommand(result);
		}
	}
}
