/*
 * State applied after a successful connect. It listens to the app's raw Photon events from start
 * and unsubscribes on release, so the singleton keeps no reference to it.
 */
using ExitGames.Client.Photon;
using HOB.Domain;
using HOB.Net.Messages;

namespace HOB.Net.States
{
	public class HobOnlineState : HobState
	{
		public HobOnlineState()
		{
			
		}

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);

			App.EventReceived += OnEventReceived;
		}

		private void OnEventReceived(EventData data)
		{
		}

		protected override void OnReleaseResources()
		{
			App.EventReceived -= OnEventReceived;

			base.OnReleaseResources();
		}
	}
}
