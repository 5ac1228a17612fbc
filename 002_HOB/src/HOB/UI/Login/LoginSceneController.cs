/*
 * Owns the login scene's state machine, view and shared model. On start it binds the model to the
 * view in the Back stage and hands control to LoginStartState, and from then on the states drive
 * the scene.
 */
using HOB.UI.Login.States;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;

namespace HOB.UI.Login
{
    [UISceneName("Login")]
    public class LoginSceneController : UISceneControllerWithBackButton, IStateMachineContainer
    {
        public StateMachine StateMachine;
        public LoginSceneView View;
        public LoginSceneModel Model = new LoginSceneModel();

        public LoginSceneController() : base() => StateMachine = new StateMachine(this);

        public void Next(StateCommand previousState)
        {
        }

        public GameObject GameObject => gameObject;

        public override void OnBackClick()
        {
            base.OnBackClick();
            
            // Back on the login scene quits the application instead of moving to another scene.
            Application.Quit();
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            Model.EmailLoginState = EmailLoginState.Back;
            View.Model = Model;
            StateMachine.ApplyState<LoginStartState>();
        }
    }
}
