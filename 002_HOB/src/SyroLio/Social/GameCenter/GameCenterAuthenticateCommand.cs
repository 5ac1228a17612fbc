/*
 * Authenticates the local user through Unity's Social API and finishes true only if the user ends
 * up authenticated.
 */
using SyroLio.Core;
using UnityEngine;

namespace SyroLio.Social.GameCenter
{
	public sealed class GameCenterAuthenticateCommand : StateCommand
	{
		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			if (!UnityEngine.Social.localUser.authenticated)
			{
				UnityEngine.Social.localUser.Authenticate(OnAuthenticateResult);
			}
			else
			{
				FinishCommand(true);
			}
		}

		private void OnAuthenticateResult(bool result)
		{
			// Success is read from the user's state rather than from the callback's flag.
			FinishCommand(UnityEngine.Social.localUser.authenticated);
		}
	}
}
