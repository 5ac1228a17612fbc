/*
 * Publishes a feed post for the current user through the Graph API. The command finishes as
 * successful only when the response has no error and was not cancelled.
 */
using Facebook.Unity;
using UnityEngine;
using SyroLio.Net.Facebook.Commands;

namespace SyroLio.Net.Facebook.Commands
{
	//=================================
	// Other classes
	//=================================

	public sealed class FacebookPostCommand : FacebookCommand<PostParams, string>
	{
		public FacebookPostCommand() : base(PublishPermissions.PublishActions) {}
		
		protected override void ExecuteCommand()
		{
			WWWForm wwwForm = new WWWForm();
			// Form field names and PostParams names do not match one to one: PostCaption is sent
			// as name, LinkCaption as caption and PostMessage as description.
			wwwForm.AddField("message", CommandParams.UserMessage);
			wwwForm.AddField("link", CommandParams.ContentUri);
			wwwForm.AddField("picture", CommandParams.PictureUri);
			wwwForm.AddField("name", CommandParams.PostCaption);
			wwwForm.AddField("caption", CommandParams.LinkCaption);
			wwwForm.AddField("description", CommandParams.PostMessage);
			FB.API("me/feed", HttpMethod.POST, OnPostSent, wwwForm);
		}
		
		private void OnPostSent(IGraphResult result)
		{
			FinishCommand(string.IsNullOrEmpty(result.Error) && !result.Cancelled);
		}
	}
}
