/*
 * Signs the local user in through the Google Play Games platform instance, finishing true at once
 * if they are already signed in.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using SyroLio.Core;
using UnityEngine;

namespace SyroLio.Social.GooglePlay
{
	public sealed class GooglePlayAuthenticateCommand : StateCommand
	{
		protected override void OnStart(object[] args)
		{
			if (!PlayGamesPlatform.Instance.localUser.authenticated)
			{
				PlayGamesPlatform.Instance.localUser.Authenticate(OnAuthenticateResult);
			}
			else
			{
				FinishCommand(true);
			}
		}

		private void OnAuthenticateResult(bool result)
		{
			// Success comes from the user's state after the attempt, not from the callback's flag.
			FinishCommand(PlayGamesPlatform.Instance.localUser.authenticated);
		}
	}
}
