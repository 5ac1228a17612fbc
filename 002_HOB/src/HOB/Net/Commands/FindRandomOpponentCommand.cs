/*
 * Command state that stores an integer buy-in from its first start argument. The shown code
 * finishes it only with failure, either when the app terminates or when a join fault arrives.
 */
using HOB.Net.States;
using ExitGames.Client.Photon;
using HOB.Net.Commands;


namespace HOB.Net.Commands
{
	public class FindRandomOpponentCommand : HobState
	{
		private int _buyIn;
		public FindRandomOpponentCommand ()
		{
		}

		#region implemented abstract members of HobState
		protected override void OnStart (object[] args)
		{
			base.OnStart (args);

            // args[0] must be a boxed int, or the cast throws.
            _buyIn = (int)args[0];


			App.Terminated += OnGameTermintated;
		}

		void OnGameTermintated ()
		{
			FinishCommand (false);
		}

		void OnJoinFault (HobRemoteCommand command)
		{
			FinishCommand (false);
		}

		protected override void OnReleaseResources ()
		{
			App.Terminated -= OnGameTermintated;
			base.OnReleaseResources ();
		}
		#endregion
	}


}
