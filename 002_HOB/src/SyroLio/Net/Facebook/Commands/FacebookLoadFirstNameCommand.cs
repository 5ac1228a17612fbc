/*
 * Fetches the first name of the user whose ID is in the parameters. It requires only the
 * public-profile permission and exposes the name as CommandResult.
 */
using Facebook.Unity;
using System.Collections.Generic;

namespace SyroLio.Net.Facebook.Commands
{
	public sealed class FacebookLoadFirstNameCommand : FacebookCommand<FacebookLoadUserCommandParams, string> 
	{
		public sealed class FacebookLoadUserNameCommandParams
		{
			public readonly string UserID;

			public FacebookLoadUserNameCommandParams(string userID)
			{
				UserID = userID;
			}
		}

		private const string kApiRequest = "{0}?fields=first_name";
		
		public FacebookLoadFirstNameCommand() : base (ReadPermissions.PublicProfile) {}
		
		protected override void ExecuteCommand()
		{
			// UserID fills {0}, so an ID of "me" requests me?fields=first_name; the picture size
			// in the parameters is not used.
			FB.API(string.Format(kApiRequest, CommandParams.UserID), HttpMethod.GET, OnRequestCompleted);
		}
		
		private void OnRequestCompleted(IGraphResult result)
		{
			var success = string.IsNullOrEmpty(result.Error) && !result.Cancelled;

			if (success)
			{
				Dictionary<string, object> json = result.ResultDictionary as Dictionary<string, object>;

				// A successful response lacking first_name throws here.
				CommandResult = (string)json["first_name"];
			}

			FinishCommand(success);
		}
	}
}
