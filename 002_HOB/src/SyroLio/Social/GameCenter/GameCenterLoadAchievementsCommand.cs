/*
 * Authenticates first, then loads the user's achievements into Achievements. A failed
 * authentication finishes the command false and leaves Achievements null.
 */
using System.Collections.Generic;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace SyroLio.Social.GameCenter
{
	public sealed class GameCenterLoadAchievementsCommand : StateCommand
	{
		/// <summary>
		/// Stays null until the load callback runs; it then holds a new list copied from the array
		/// the API returned.
		/// </summary>
		public List<IAchievement> Achievements { get; private set; }

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);

			// Authentication runs as a separate command, and its token decides the next step.
			var command = MonoCommand.Execute<GameCenterAuthenticateCommand>();
			command.AsyncToken.AddResponder(new Responder<StateCommand>(OnAuthenticateResult, OnAuthenticateFault));
		}

		private void OnAuthenticateResult(StateCommand command)
		{
			UnityEngine.Social.LoadAchievements(OnAchievementLoaded);
		}

		private void OnAchievementLoaded(IAchievement[] achievements)
		{
			Achievements = new List<IAchievement>(achievements);
			
			FinishCommand(true);
		}

		private void OnAuthenticateFault(StateCommand command)
		{
			FinishCommand(false);
		}
	}
}
