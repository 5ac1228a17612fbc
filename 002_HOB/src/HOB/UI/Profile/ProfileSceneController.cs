/*
 * Runs the profile screen. OnStart shows the locally cached person and profile at once, then asks
 * HobApp for fresh data; OnLoadProfile copies the reply into the app model, saves it and redraws.
 * Name edits are sent to the server on submit and, if the field is non-empty, copied into the
 * local model when the scene is released. A double-login event disconnects, logs out and returns
 * to the splash scene.
 */
using HOB.Domain;
using HOB.Net;
using HOB.Net.Commands;
using HOB.Net.Messages.Person;
using HOB.UI.Components;
using HOB.UI.MainMenu;
using HOB.UI.Splash;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;

namespace HOB.UI.Profile
{
    [UISceneName("Profile")]
    public class ProfileSceneController : UISceneControllerWithBackButton, IStateMachineContainer
    {
        public StateMachine StateMachine;
        public ProfileSceneView View;
        public BasicUser Model;

        public ProfileSceneController()
        {
            // The state machine is created in the constructor with this controller as its
            // container, so it exists before OnStart runs.
            StateMachine = new StateMachine(this);
        }

        public void Next(StateCommand previousState)
        {            
        }

        public GameObject GameObject
        {
            get
            {
                return gameObject;
            }
        }

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            MonoSingleton<HobApp>.Instance.DoubleLogin += OnDoubleLogin;
            MonoSingleton<HobApp>.Instance.GetProfile(AppModel.CurrentModelInstance.Person.Id).
            AddResponder(new Responder<HobRemoteCommand>(OnLoadProfile));
            // Draws the cached data immediately so the screen has content while the profile
            // request is pending. OnLoadProfile draws again once the reply arrives.
            View.SetUp(AppModel.CurrentModelInstance.Person, AppModel.CurrentModelInstance.PersonProfile);
            View.TopBar.SetButton(TopBarSide.Left, 0, View.TopBar.SpriteBack, OnBack);
            View.Name.Submit += OnNameSubmit;
        }

        private void OnDoubleLogin()
        {
            MonoSingleton<HobApp>.Instance.Peer.Disconnect();
            AppModel.CurrentModelInstance.LogOut();
            LoadScene<SplashSceneController>();
        }
        private void OnNameSubmit(string newName)
        {
            MonoSingleton<HobApp>.Instance.UpdatePersonName(newName);
        }

        /// <summary>
        /// Fields are copied onto the existing Person instead of replacing it, so other holders of
        /// that object see the new values. Save persists them before the redraw.
        /// </summary>
        private void OnLoadProfile(HobRemoteCommand command)
        {
            GetPersonProfileResponseMessage response = (GetPersonProfileResponseMessage)command.ResponseMessage;
            AppModel.CurrentModelInstance.Person.Avatar = response.Person.Avatar;
            AppModel.CurrentModelInstance.Person.Name = response.Person.Name;
            AppModel.CurrentModelInstance.Person.PictureUrl = response.Person.PictureUrl;
            AppModel.CurrentModelInstance.Person.Id = response.Person.Id;
            AppModel.CurrentModelInstance.PersonProfile = response.Profile;
            AppModel.CurrentModelInstance.Save();

            View.SetUp(AppModel.CurrentModelInstance.Person, AppModel.CurrentModelInstance.PersonProfile);
        }

        private void OnBack()
        {
            LoadScene<MainMenuSceneController>();
        }

        public override void OnBackClick()
        {
            base.OnBackClick();
            OnBack();
        }

        private void OpenSettings() {}
        
        
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            View.Name.Submit -= OnNameSubmit;

            // An empty field leaves the stored name unchanged.
            if (View.Name.InputValue != string.Empty)
            {
                AppModel.CurrentModelInstance.Person.Name = View.Name.InputValue;
            }
            View.TopBar.RemoveAllListeners();
            // Detaches from the HobApp event so a later double login does not call into this
            // released scene.
            MonoSingleton<HobApp>.Instance.DoubleLogin -= OnDoubleLogin;
        }
    }
}
