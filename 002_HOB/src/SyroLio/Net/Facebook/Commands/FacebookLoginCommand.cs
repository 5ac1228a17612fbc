/*
 * Logs the player in so that every permission in the given LoginParams is held, and returns the
 * player's user ID as CommandResult. OnStart takes the parameters, and the SDK is started first if
 * needed. ExecuteCommand then finishes at once if all permissions are already held, or else asks
 * for read permissions, publish permissions or both. When both kinds are requested, two logins can
 * be pending together. Two flags record which half has reported, so the command finishes once,
 * after both.
 */
using Facebook.Unity;
using SyroLio.Core;
using UnityEngine;

namespace SyroLio.Net.Facebook.Commands
{
	public sealed class FacebookLoginCommand : StateCommand 
	{
		public string CommandResult
		{
			get;
			private set;
		}

		private LoginParams _commandParams;

		/// <summary>
		/// Each flag is set when the read-permission or publish-permission half of a combined login
		/// has reported back.
		/// </summary>
		private bool _readPermissionsLoginFinished;
		private bool _publishPermissionsLoginFinished;

		public FacebookLoginCommand() {}

		protected override void OnStart (object[] args)
		{
			base.OnStart (args);
			
			_commandParams = (LoginParams)args[0];
			
			TryToExecuteCommand();
		}
		
		private void TryToExecuteCommand()
		{
			if (!FB.IsInitialized)
			{
				MonoSingleton<FacebookController>.Instance.InitFacebook().AddResponder(new Responder<FacebookInitCommand>(
					(FacebookInitCommand c) => 
					{
						ExecuteCommand();
					}));
			}
			else
			{
				ExecuteCommand();
			}
		}

		private void ExecuteCommand()
		{
			// If the player is already logged in with every permission, no login is started and
			// the current token's user ID is returned.
			if (FacebookController.HasPermissions(_commandParams.Permissions) && FB.IsLoggedIn)
			{
				CommandResult = AccessToken.CurrentAccessToken.UserId;
				FinishCommand(true);
			}
			else
			{
				switch (_commandParams.LoginPermissionsType)
				{
				case LoginPermissionsType.WithReadPermissions:
					FB.LogInWithReadPermissions(_commandParams.ReadPermissions, OnFBLoggedIn);
					break;
				case LoginPermissionsType.WithPublishPermissions:
					FB.LogInWithPublishPermissions(_commandParams.PublishPermissions, OnFBLoggedIn);
					break;
				case LoginPermissionsType.WithReadPublishPermissions:
					{
						// Only the missing kinds are requested, publish before read; the flags
						// keep the finishing logic independent of the order in which the callbacks
						// arrive.
						// A kind already held counts as reported, so a single issued login finishes
						// the command on its own.
						_publishPermissionsLoginFinished = FacebookController.HasPermissions(_commandParams.PublishPermissions.ToArray());
						_readPermissionsLoginFinished = FacebookController.HasPermissions(_commandParams.ReadPermissions.ToArray());

						if (!_publishPermissionsLoginFinished)
						{
							FB.LogInWithPublishPermissions(_commandParams.PublishPermissions,
							                               (ILoginResult i) => 
							{
									OnFBDoublePermissionsLoggedIn(i, false);
							});
						}

						if (!_readPermissionsLoginFinished)
						{
							FB.LogInWithReadPermissions(_commandParams.ReadPermissions, 
							                            (ILoginResult i) => 
							{
									OnFBDoublePermissionsLoggedIn(i, true);
							});
						}
						break;
					}
				}
			}
		}

		private void OnFBDoublePermissionsLoggedIn(ILoginResult result, bool isReadPermissions)
		{
			// If every permission is held after either callback, the command finishes with success
			// at once. When only one of the two logins was issued, its partner flag was set before
			// it, so a failed single login finishes false below.
			if (FacebookController.HasPermissions(_commandParams.Permissions))
			{
				CommandResult = result.AccessToken.UserId;
				FinishCommand(true);
			}
			else
			{
				if (isReadPermissions)
				{
					_readPermissionsLoginFinished = true;

					var success = string.IsNullOrEmpty(result.Error) && !result.Cancelled && 
						FacebookController.HasPermissions(_commandParams.ReadPermissions.ToArray());

					// The command finishes only after both halves have reported. For example, if
					// read reports first and fails, only its flag is set; when publish then
					// reports, read permissions are still missing, so the command finishes false.
					if (_publishPermissionsLoginFinished)
					{
						if (FacebookController.HasPermissions(_commandParams.PublishPermissions.ToArray()) && success)
						{
							CommandResult = result.AccessToken.UserId;
							FinishCommand(true);
						}
						else
						{
							FinishCommand(false);
						}
					}
				}
				else
				{
					_publishPermissionsLoginFinished = true;

					var success = string.IsNullOrEmpty(result.Error) && !result.Cancelled && 
						FacebookController.HasPermissions(_commandParams.PublishPermissions.ToArray());

					if (_readPermissionsLoginFinished)
					{
						if (FacebookController.HasPermissions(_commandParams.ReadPermissions.ToArray()) && success)
						{
							CommandResult = result.AccessToken.UserId;
							FinishCommand(true);
						}
						else
						{
							FinishCommand(false);
						}
					}
				}
			}
			Debug.LogFormat("isReadPermissions={0}, result={1}, _publishPermissionsLoginFinished={2}, _readPermissionsLoginFinished={3}, hasReadPermissions={4}, hasPublishPermissions={5}, hasAllPermissions={6}", 
			                isReadPermissions,
			                result.Error,
			               _publishPermissionsLoginFinished, 
			               _readPermissionsLoginFinished,
			               FacebookController.HasPermissions(_commandParams.ReadPermissions.ToArray()),
			               FacebookController.HasPermissions(_commandParams.PublishPermissions.ToArray()),
			               FacebookController.HasPermissions(_commandParams.Permissions));
		}

		private void OnFBLoggedIn(ILoginResult result)
		{
			Debug.Log(result.Error);
			// Success also requires every requested permission, so a login where the player
			// declines one finishes false.
			var success = string.IsNullOrEmpty(result.Error) && !result.Cancelled && FacebookController.HasPermissions(_commandParams.Permissions);
			
			if (success)
			{
				CommandResult = result.AccessToken.UserId;
			}
			
			FinishCommand(success);
		}
	}
}
