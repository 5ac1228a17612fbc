/*
 * Rebuilds the login layout whenever the model's email-login stage changes. The Back stage shows
 * the login-choice buttons and hides the account panel and top bar. Any other stage shows the
 * account panel and lets a stage-specific strategy from LoginStrategyFactory configure it.
 */
using HOB.UI.Components;
using HOB.UI.Login.Components;
using HOB.UI.Login.Factories;
using SyroLio.UI;
using UnityEngine;

namespace HOB.UI.Login
{
    public class LoginSceneView : MGComponentWithModel<LoginSceneModel>
    {
        [SerializeField] internal LoginButtonsComponent LoginButtonsComponent;
        [SerializeField] internal AccountComponent AccountComponent;
        [SerializeField] internal TopBarComponent TopBar;

        [SerializeField] internal UnityEngine.GameObject ConnectingDialog;
        [SerializeField] internal UnityEngine.UI.Button OkButton;

        protected override void OnModelChanged(LoginSceneModel model)
        {
            if (model.EmailLoginState == EmailLoginState.Back)
            {
                LoginButtonsComponent.gameObject.SetActive(true);
                AccountComponent.gameObject.SetActive(false);
                TopBar.gameObject.SetActive(false);
            }
            else
            {
                // The error block keeps its current state only in the PasswordError stage, so an
                // error shown for LoginErrorState stays on screen; every other stage hides the
                // block.
                if(model.EmailLoginState != EmailLoginState.PasswordError)
                    AccountComponent.ErrorBlock.gameObject.SetActive(false);
                
                LoginButtonsComponent.gameObject.SetActive(false);
                AccountComponent.gameObject.SetActive(true);
                
                // A new strategy is created on every change and receives this view so it can
                // adjust the account panel for the stage.
                var strategy = LoginStrategyFactory.SelectStrategy(model.EmailLoginState);
                strategy.SetUp(this);
            }
        }
    }
}
