/*
 * Base for connection states, giving each one lazy access to the HobApp singleton.
 */
using SyroLio.Core;
using StateCommand = SyroLio.Core.StateCommand;

namespace HOB.Net.States
{
    
    
	public class HobState : StateCommand
	{
		private HobApp _app;

        

		protected HobApp App
		{
			get {
				// Fetched on first use and cached, so later reads skip the singleton lookup.
				if (_app == null)
				{
					_app = MonoSingleton<HobApp>.Instance;
				}

				return _app;
			}
		}
	}
}
