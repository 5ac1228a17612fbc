/*
 * Base for game-scene states: View and Model read through the controller found at start, so they
 * work only after base.OnStart runs.
 */
namespace HOB.UI.Game.States
{
	using SyroLio.Core;

	public class GameState : StateCommand
	{
		public GameState()
		{
		}

		protected GameSceneController Controller { get; set; }

		protected GameSceneView View
		{
			get { return Controller.View; }
		}

		protected GameModel Model
		{
			get { return Controller.Model; }
		}

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			Controller = GetComponent<GameSceneController>();
		}
	}
}
