/*
 * Loads the player's pending app requests, each with its message, ID and sender ID. It uses the
 * parameterless base constructor, so no specific permissions are passed.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using SyroLio.Net.Facebook.Domain;

namespace SyroLio.Net.Facebook.Commands
{
	public sealed class FacebookLoadAppRequestsCommand : FacebookCommand<LoadAppRequetsParams, List<AppRequest>>
	{
		private const string kApiRequestFormat = "me/apprequests?fields=from,data,id";

		public FacebookLoadAppRequestsCommand() {}


		protected override void ExecuteCommand()
		{
			FB.API(kApiRequestFormat, HttpMethod.GET, OnRequestCompleted);
		}
		
		private void OnRequestCompleted(IGraphResult result)
		{
			// A failed or cancelled request leaves CommandResult unset and finishes false.
			var success = string.IsNullOrEmpty(result.Error) && !result.Cancelled;

			if (success)
			{
				var requests = new List<AppRequest>();

				object rawData = null;
			
				if ((result.ResultDictionary as Dictionary<string, object>)
			    		.TryGetValue("data", out rawData))
				{
					var listRequests = (List<object>)rawData;

					for (int i = 0; i < listRequests.Count; i++)
					{
						var request = (Dictionary<string, object>)listRequests[i];

						// The data field is stored as the message and must be a string, or the
						// cast throws.
						string message = (string)request["data"];
	                	string id = (string)request["id"];
	                	
	                	object rawFrom = null;

						// Requests without a from field are skipped, so three requests with one
						// lacking a sender give a list of two.
						if (request.TryGetValue("from", out rawFrom))
						{
							var from = (Dictionary<string, object>)rawFrom;

							string fromId = (string)from["id"];

							requests.Add(new AppRequest(message, id, fromId));
						}
					}
				}

				CommandResult = requests;
			}

			FinishCommand(success);
		}
	}

	/// <summary>
	/// Carries no data; it only fills the TInput slot.
	/// </summary>
	public sealed class LoadAppRequetsParams
	{
		public LoadAppRequetsParams() {}
	}
}
