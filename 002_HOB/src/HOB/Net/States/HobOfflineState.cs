/*
 * Connection state applied after a connect attempt ends badly.
 */
namespace HOB.Net.States
{
	public class HobOfflineState : HobState
	{
		public HobOfflineState()
		{
			
		}

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
		}
	}
}
