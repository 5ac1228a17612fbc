/*
 * Base for main-menu states: OnStart fetches the MainMenuSceneController from the same GameObject,
 * and View reads through it, so neither is usable before base OnStart runs.
 */
using HOB.UI.Splash;
using HOB.UI.Game;
using HOB.UI.MainMenu;
using HOB.UI.Profile;
using HOB.UI.Settings;
using SyroLio.Core;

namespace HOB.UI.MainMenu.States
{
    public class MainMenuState : StateCommand
    {
        protected MainMenuSceneController Controller { get; set; }

        protected MainMenuSceneView View { get { return Controller.View; } }
        public MainMenuState()
        {
        }

        protected override void OnStart(params object[] args)
        {
 	        base.OnStart(args);
            Controller = this.GetComponent<MainMenuSceneController>();
        }
    }
}
