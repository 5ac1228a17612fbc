/*
 * Fetches one user's name and profile picture URL for the ID and size in the parameters, and wraps
 * them in a FacebookUser. Only the public-profile permission is required.
 */
using Facebook.Unity;
using System.Collections.Generic;
using SyroLio.Net.Facebook.Domain;

namespace SyroLio.Net.Facebook.Commands
{
	public sealed class FacebookLoadUserCommand : FacebookCommand<FacebookLoadUserCommandParams, FacebookUser> 
	{
		/// <summary>
		/// With UserID "me" and size 128 this becomes
		/// me?fields=name,picture.height(128).width(128).redirect(false).fields(url).
		/// </summary>
		private const string kApiRequestFormat = "{0}?fields=name,picture.height({1}).width({1}).redirect(false).fields(url)";
		
		public FacebookLoadUserCommand() : base (ReadPermissions.PublicProfile) {}

		protected override void ExecuteCommand()
		{
			FB.API(string.Format(kApiRequestFormat, CommandParams.UserID, CommandParams.ProfilePictureSize), HttpMethod.GET, OnRequestCompleted);
		}
		
		private void OnRequestCompleted(IGraphResult result)
		{
			var success = string.IsNullOrEmpty(result.Error) && !result.Cancelled;
			
			if (success)
			{
				Dictionary<string, object> json = result.ResultDictionary as Dictionary<string, object>;
				
				string name = (string)json["name"];
				var picture = (Dictionary<string, object>)json["picture"];
				var data = (Dictionary<string, object>)picture["data"];
				string url = (string)data["url"];
				
				// The stored ID is the UserID as passed, not one read from the response, so a
				// request for "me" yields a user whose ID is "me".
				CommandResult = new FacebookUser(name, CommandParams.UserID, url); 
			}
			
			FinishCommand(success);
		}
	}

	public sealed class FacebookLoadUserCommandParams
	{
		public readonly string UserID;
		public readonly int ProfilePictureSize;

		public FacebookLoadUserCommandParams(string userID, int profilePictureSize)
		{
			UserID = userID;
			ProfilePictureSize = profilePictureSize;
		}
	}
}
