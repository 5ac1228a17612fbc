/*
 * Controls the settings screen. On start it stores the return target passed as the first argument,
 * then runs SettingsState through its own state machine, and that state wires up the view. The
 * top-bar back button and the base back click both end in OnBack, which picks the next scene from
 * the stored target.
 */
using SyroLio.Core;
using SyroLio.UI;
using HOB.UI.Settings.States;
using HOB.UI.Login;
using HOB.UI.Account;
using UnityEngine;
using HOB.UI.MainMenu;
using HOB.UI.Settings;

namespace HOB.UI.Settings
{
    [UISceneName("Settings")]
    public class SettingsSceneController : UISceneControllerWithBackButton, IStateMachineContainer
    {
        public StateMachine StateMachine;

        public SettingsGoTo SettingsGoTo;
// 回退类型
        public SettingsSceneController()
        {
            this.StateMachine = new StateMachine(this);
        }

        public void Next(StateCommand previousState)
        {
        }

        public GameObject GameObject
        {
            get { return base.gameObject; }
        }

        public SettingsSceneView View;

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            // The first argument is cast directly. Loading this scene without a SettingsGoTo as
            // args[0] throws here, before SettingsState starts.
            SettingsGoTo = (SettingsGoTo) args[0];
            this.StateMachine.ApplyState<SettingsState>();
        }

        public void OnBack()
        {
            // Only Account and MainMenu are handled. Any other value leaves the screen open.
            if (SettingsGoTo == SettingsGoTo.Account)
            {
                LoadScene<AccountSceneController>();
            }
            else if (SettingsGoTo == SettingsGoTo.MainMenu)
            {
                LoadScene<MainMenuSceneController>();
            }
        }

        public override void OnBackClick()
        {
            base.OnBackClick();
            OnBack();
        }
    }
}
