/*
 * Account screen controller that owns a state machine bound to itself. It puts a back button on
 * its top bar and returns to the settings scene at its main menu when that button or the back
 * action is used.
 */
namespace HOB.UI.Account
{
	using SyroLio.Core;
	using SyroLio.UI;
	using Settings;
	using UnityEngine;

    [UISceneName("Account")]
	public class AccountSceneController : UISceneControllerWithBackButton, IStateMachineContainer
	{
        public StateMachine StateMachine;

        public AccountSceneView View;

        public AccountSceneController()
        {
            StateMachine = new StateMachine(this);
        }

        public void Next(StateCommand previousState)
        {
            
        }

        public GameObject GameObject { get {return gameObject; }}

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            // Left slot 0 becomes the back button, so the top bar must have at least one left
            // button.
            View.TopBar.SetButton(global::HOB.UI.Components.TopBarSide.Left, 0, View.TopBar.SpriteBack, OnBack);
        }

        void OnBack()
        {
            LoadScene<SettingsSceneController>(SettingsGoTo.MainMenu);
        }

        public override void OnBackClick()
        {
            base.OnBackClick();
            OnBack();
        }
    }
}
