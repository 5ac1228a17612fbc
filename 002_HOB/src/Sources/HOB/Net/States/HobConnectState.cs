/*
 * Connection state that drops any live connection, then connects the peer with the current
 * person's id serialized as the connect payload. An empty or null id fails the command
 * immediately. The first status afterwards settles it: Connect finishes it successfully and
 * applies the online state, and any other status applies the offline state.
 */
using ExitGames.Client.Photon;
using HOB;
using HOB.Net;
using HOB.Net.Messages.Connect;
using HOB.Net.States;
using SyroLio.Core;
using UnityEngine;
using StateCommand = SyroLio.Core.StateCommand;

namespace Sources.HOB.Net.States
{
    
    
	public class HobConnectState : HobState
	{
		public HobConnectState()
		{
			
		}

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);

			if (App.Peer.PeerState == PeerStateValue.Connected)
			{
				App.Peer.Disconnect();
			}
			string id = AppController.Instance.Model.Person.Id;

			if (string.IsNullOrEmpty(id))
			{
				FinishCommand(false);
				return;
			}

			var message = new ConnectMessage(id);

			var IP = "game-server.example:5055";


			Debug.Log ("Connecting to "+ IP + " with ID = " + id);

			App.Peer.Connect(IP, HobApp.PHOTON_GAME_NAME, TransferObject.Serialize(message));

			// Subscribing after Connect still catches the result, because status callbacks arrive
			// only through Peer.Service in a later Update.
			App.StatusReceived += OnStatusReceived;
		}

		private void OnStatusReceived(StatusCode code)
		{
            Debug.Log("code " + code);
			if (code == StatusCode.Connect)
			{
				FinishCommand(true);

				App.StateMachine.ApplyState<HobOnlineState>();
			}
			else
			{
				App.StateMachine.ApplyState<HobOfflineState>();
			}
		}

		protected override void OnReleaseResources()
		{
			App.StatusReceived -= OnStatusReceived;

			base.OnReleaseResources();
		}
	}
}
