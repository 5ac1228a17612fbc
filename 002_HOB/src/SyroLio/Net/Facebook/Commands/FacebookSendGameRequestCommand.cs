/*
 * Sends a Facebook game request to the ids in GameRequestParams, leaving the SDK's filter,
 * excluded-id and recipient-limit arguments unset.
 */
using Facebook.Unity;
namespace SyroLio.Net.Facebook.Commands
{
	public sealed class FacebookSendGameRequestCommand : FacebookCommand<GameRequestParams, bool>
	{
		//=============== Protected methods ===============\\\
		protected override void ExecuteCommand()
		{
			FB.AppRequest(CommandParams.Message, CommandParams.IDArray, null, null, null, 
				CommandParams.Data, CommandParams.Title, OnInvitationSent); 
		}
		
		//=============== Private methods ===============\\\
		private void OnInvitationSent(IAppRequestResult result)
		{
			// A cancelled dialog still finishes the command successfully, because only an error
			// fails it, but CommandResult is then false.
			CommandResult = !result.Cancelled && string.IsNullOrEmpty(result.Error);
			FinishCommand(string.IsNullOrEmpty(result.Error));
		}
		
	}
}
