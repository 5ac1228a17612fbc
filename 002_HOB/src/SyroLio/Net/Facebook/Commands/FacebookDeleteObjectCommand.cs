/*
 * Sends a Graph API DELETE for the object whose ID string is the first argument, and finishes with
 * success when the answer has no error and was not cancelled.
 */
using Facebook.Unity;
using SyroLio.Core;

namespace SyroLio.Net.Facebook.Commands
{
	public sealed class FacebookDeleteObjectCommand : StateCommand
	{	
		public FacebookDeleteObjectCommand() {}

		protected override void OnStart (object[] args)
		{
			base.OnStart (args);

			var id = args[0] as string;

			FB.API(id, HttpMethod.DELETE, result => FinishCommand(string.IsNullOrEmpty(result.Error) && !result.Cancelled));
		}
	}
}
