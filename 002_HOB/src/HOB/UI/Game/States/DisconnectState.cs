/*
 * A game state that logs the disconnection and sends the player straight back to the main menu
 * through the controller.
 */
namespace HOB.UI.Game.States
{
    using SyroLio.Core;
    using UI.Game.States.New;
    using Net.Commands;
    using UnityEngine;

    public class DisconnectState : GameState
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            Debug.Log("disconneted");
            Controller.OnHome();
        }
    }
}
