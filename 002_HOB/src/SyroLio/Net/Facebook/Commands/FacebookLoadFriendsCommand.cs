/*
 * Provides the shared flow for friend-list commands. It requires the user-friends read permission
 * and fills the subclass's request format with the picture size and friend limit. On success it
 * hands the Graph result to the subclass's FormUserList.
 */
using System.Collections.Generic;
using Facebook.Unity;
using SyroLio.Net.Facebook.Domain;
using UnityEngine;

namespace SyroLio.Net.Facebook.Commands
{
	public abstract class FacebookLoadFriendsCommand : FacebookCommand<LoadFriendsCommandParams, List<FacebookUser>>
	{
		protected FacebookLoadFriendsCommand(string requestFormat) : base (ReadPermissions.UserFriends)
		{
			this._requestFormat = requestFormat;
		}

		protected override void ExecuteCommand()
		{
			FB.API(string.Format(_requestFormat, 
			                             this.CommandParams.PictureSize,
			                             this.CommandParams.MaxFriendsAmount), 
			       HttpMethod.GET, 
			       OnFriendsRequestCompleted);
		}
		
		private void OnFriendsRequestCompleted(IGraphResult result)
		{
			var success = string.IsNullOrEmpty(result.Error) && !result.Cancelled;
			
			if (success)
			{
				// The subclass's list is copied into a new list before it is stored.
				this.CommandResult = new List<FacebookUser>(FormUserList(result));
			}
			else
			{
				// On failure the error is logged and CommandResult keeps its previous value.
				Debug.Log(result.Error);
			}

			FinishCommand(success);
		}

		protected abstract List<FacebookUser> FormUserList (IGraphResult result);

		private readonly string _requestFormat;
	}
}
