/*
 * The first game state: it shows the top bar and immediately hands over to GamePrepeareState.
 */
namespace HOB.UI.Game.States
{
    using HOB.UI.Game.States.New;

    public class GameInitializationState : GameState
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            View.TopBar.SetActive(true);
            Controller.StateMachine.ApplyState<GamePrepeareState>();
        }
    }
}
