/*
 * Opens the SDK's link-share flow for a content URI with a title, message and picture. The command
 * finishes as successful only when the result has neither an error nor a cancellation. ShareParams
 * carries those four values, fixed at construction.
 */
using System;
using Facebook.Unity;

namespace SyroLio.Net.Facebook.Commands
{
	//=================================
	// Other classes
	//=================================

	public sealed class FacebookShareCommand : FacebookCommand<ShareParams, string>
	{
		public FacebookShareCommand() : base (PublishPermissions.PublishActions) {}
		
		//=============== Protected methods ===============\\\
		protected override void ExecuteCommand()
		{
			// Message goes in the SDK's description position, right after the title.
			FB.ShareLink(CommandParams.ContentUri, CommandParams.Title, CommandParams.Message, CommandParams.PictureUri,
				OnShared);
		}
		
		//=============== Private methods ===============\\\
		private void OnShared(IShareResult result)
		{
			FinishCommand(string.IsNullOrEmpty(result.Error) && !result.Cancelled);
		}
	}
	
	public sealed class ShareParams
	{
		public readonly string Title;
		public readonly string Message;
		public readonly Uri ContentUri;
		public readonly Uri PictureUri;
		
		public ShareParams(string title, string message, Uri contentUri, Uri pictureUri)
		{
			Title = title;
			Message = message;
			ContentUri = contentUri;
			PictureUri = pictureUri;
		}
	}
}
