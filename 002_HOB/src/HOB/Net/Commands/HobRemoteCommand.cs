/*
 * Sends one Photon custom operation, then waits for the matching response, a disconnect or a
 * 15-second timeout, and finishes with success or failure. OnStart serializes the optional message
 * and subscribes to the App events. OnOperationResponse filters replies by operation code and
 * message Id. OnReleaseResources stops the timer and removes both handlers.
 */
using ExitGames.Client.Photon;
using HOB.Net.Messages;

using HOB.Net.States;
using SyroLio.Core;
using System.Collections.Generic;
using UnityEngine;

namespace HOB.Net.Commands
{
	public class HobRemoteCommand : HobState
	{
		private const float kMaxCommandDuration = 15f;

		private OperationCode _code;
		private NetworkMessage _message;

		public OperationResponse Response { get; private set; }

		public NetworkMessage ResponseMessage { get; private set; }

		public HobRemoteCommand ()
		{
		}

		#region implemented abstract members of HobState

		protected override void OnStart (object[] args)
		{
			base.OnStart (args);

			ScheduleUpdate (kMaxCommandDuration, true);

			var parameters = new Dictionary<byte, object> ();
			_code = (OperationCode)args [0];

			// With no second argument, the operation goes out with an empty parameter dictionary
			// and replies are not filtered by Id.
			if (args.Length > 1) {
				_message = args [1] as NetworkMessage;

				if (_message != null)
					parameters = TransferObject.Serialize (_message);
			}

			App.ResponseReceived += OnOperationResponse;
			App.Disconnected += OnDisconnected;

			// The handlers are subscribed before the send so that a fast reply or disconnect is
			// not missed.
			if (App.IsConnected)
                App.Peer.OpCustom((byte)_code, parameters, true);
			else
            {
                Debug.Log(string.Format("HobRemoteCommand failed. App is not connected"));				
				FinishCommand (false);
            }
		}

		void OnDisconnected ()
		{
            Debug.Log(string.Format("HobRemoteCommand failed. On Disconnected"));
			FinishCommand (false);
		}

		private void OnOperationResponse (OperationResponse response)
		{
			// Replies with other operation codes are ignored, and the timer keeps running.
			if (response.OperationCode == (byte)_code) {
				if (response.ReturnCode == HobAppPeer.kSuccessResult) {
					var message = NetworkMessage.Deserialize (response.Parameters);

					// When a request message was sent, a successful reply with a different Id
					// belongs to another command, so it is dropped without finishing this one.
					if (_message != null)
						if (message.Id != _message.Id) {// not our message		

								return;
						}

					Response = response;
					ResponseMessage = message;
				} else {
					Response = response;

					Debug.Log ("Command:" + _code + " result:" + Response.ReturnCode);
				}

				// Success needs kSuccessResult and a reply that is not a FaultMessage; for
				// example, a success code carrying a FaultMessage body still finishes false.
				bool result = Response.ReturnCode == HobAppPeer.kSuccessResult;

				if (ResponseMessage != null &&
				    ResponseMessage is FaultMessage
				)
                {
                    Debug.Log(string.Format("HobRemoteCommand failed. ResponseMessage is FaultMessage"));
                    result = false;
                }


                if (Response.ReturnCode != HobAppPeer.kSuccessResult)
                {
                    
                    Debug.Log(string.Format("HobRemoteCommand failed. Response.ReturnCode != 0"));
                    
                }
				UnscheduleUpdate ();

				FinishCommand (result);
			}
		}

		protected override void OnReleaseResources ()
		{
			base.OnReleaseResources ();

			UnscheduleUpdate ();

			App.Disconnected -= OnDisconnected;
			App.ResponseReceived -= OnOperationResponse;
		}

		/// <summary>
		/// Runs when the 15-second schedule fires before any matching reply.
		/// </summary>
		protected override void OnScheduledUpdate ()
		{
			base.OnScheduledUpdate ();

			UnscheduleUpdate ();

			Debug.Log(string.Format("HobRemoteCommand failed. Timed out."));

			FinishCommand (false);
		}

		#endregion
	}
}
