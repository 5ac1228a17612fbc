/*
 * Reads the player's e-mail address after making sure the public-profile and e-mail read
 * permissions are held, and exposes the address string as CommandResult.
 */
using Facebook.Unity;
using System.Collections.Generic;

namespace SyroLio.Net.Facebook.Commands
{
	public class FacebookLoadEmailCommand : FacebookCommand<FacebookLoadEmailCommandParams, string>
	{
		private const string kApiRequest = "me?fields=email";

		public FacebookLoadEmailCommand() : base (ReadPermissions.PublicProfile, ReadPermissions.Email) {}

		protected override void ExecuteCommand()
		{
			FB.API(kApiRequest, HttpMethod.GET, OnRequestCompleted);
		}
		
		private void OnRequestCompleted(IGraphResult result)
		{
			var success = string.IsNullOrEmpty(result.Error) && !result.Cancelled;

			if (success)
			{
				Dictionary<string, object> json = result.ResultDictionary as Dictionary<string, object>;

				// A successful response without an email field still finishes false and sets no
				// result.
				if (json.ContainsKey("email"))
				{
					CommandResult = (string)json["email"];

					FinishCommand(success);
				}
				else
				{
					FinishCommand(false);
				}
			}
			else
			{
				FinishCommand(false);
			}
		}
	}

	/// <summary>
	/// Carries no data; it only fills the TInput slot of the base command.
	/// </summary>
	public sealed class FacebookLoadEmailCommandParams 
	{
	}
}
