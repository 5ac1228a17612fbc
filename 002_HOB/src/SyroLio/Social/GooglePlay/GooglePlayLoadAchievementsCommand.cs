/*
 * Loads the user's achievements from Google Play Games once a separate authentication command
 * succeeds, stores them in Achievements and finishes true. An authentication failure finishes
 * false with Achievements still null.
 */
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace SyroLio.Social.GooglePlay
{
	public sealed class GooglePlayLoadAchievementsCommand : StateCommand
	{
		/// <summary>
		/// Set only in OnAchievementLoaded, as a new list copied from the returned array.
		/// </summary>
		public List<IAchievement> Achievements { get; private set; }

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);

			var command = MonoCommand.Execute<GooglePlayAuthenticateCommand>();
			command.AsyncToken.AddResponder(new Responder<StateCommand>(OnGooglePlayAuthenticateResult, OnGooglePlayAuthenticateFault));
		}

		private void OnGooglePlayAuthenticateResult(StateCommand command)
		{
			PlayGamesPlatform.Instance.LoadAchievements(OnAchievementLoaded);
		}

		private void OnAchievementLoaded(IAchievement[] achievements)
		{
			Achievements = new List<IAchievement>(achievements);
			FinishCommand(true);
		}

		private void OnGooglePlayAuthenticateFault(StateCommand command)
		{
			FinishCommand(false);
		}
	}
}
