/*
 * Drives the friends-list scene. With an active Facebook login it loads in-game friends at once.
 * Otherwise it requests a login with the ManagePages publish permission when that permission is
 * missing, and loads friends after the login succeeds. Each load runs as a LoadFriendsCommand on
 * the shared StateMachine, and its async token calls OnLoadFriends. OnLoadFriends builds a fresh
 * model, gives it to the view and switches to ChallengeFriendsState. FriendsSceneState is applied
 * straight away, so the scene's buttons work while friends are loading.
 */
using Facebook.Unity;
using HOB.Domain;
using HOB.UI.FriendsList.Commands;
using HOB.UI.FriendsList.States;
using HOB.UI.MainMenu;
using SyroLio.Core;
using SyroLio.Net.Facebook;
using SyroLio.Net.Facebook.Commands;
using SyroLio.UI;
using System.Collections.Generic;
using UnityEngine;

namespace HOB.UI.FriendsList
{
    [UISceneName("FriendsList")]
    public class FriendsSceneController : UISceneControllerWithBackButton, IStateMachineContainer
    {
        public StateMachine StateMachine;

        public FriendsSceneView View;

		public FriendsSceneModel Model;

        public FriendsSceneController()
        {
            // Created in the constructor, so the machine exists before OnStart executes commands
            // or applies states on it.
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

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // Only a missing ManagePages permission triggers a login request here; the friends
            // load then waits for OnFacebookLoggedIn.
            if (FB.IsLoggedIn)
                StateMachine.Execute<LoadFriendsCommand>(FriendsType.InGame).AsyncToken.AddResponder(new Responder<StateCommand>(OnLoadFriends));
            else
            {
                Debug.Log("FBPermision:" + FacebookController.HasPermissions(PublishPermissions.ManagePages));
                if (!FacebookController.HasPermissions(PublishPermissions.ManagePages))
                    MonoSingleton<FacebookController>.Instance.Login(new LoginParams(PublishPermissions.ManagePages)).AddResponder(new Responder<FacebookLoginCommand>(OnFacebookLoggedIn, OnFacebookLoggedInFault));
            }

            StateMachine.ApplyState<FriendsSceneState>();

        }

        private void OnFacebookLoggedInFault(FacebookLoginCommand obj)
        {
            
        }

        private void OnFacebookLoggedIn(FacebookLoginCommand obj)
        {
            StateMachine.Execute<LoadFriendsCommand>(FriendsType.InGame).AsyncToken.AddResponder(new Responder<StateCommand>(OnLoadFriends));
        }

		public void OnLoadFriends(StateCommand command)
        {
            // A new model replaces any earlier one, so a later NonGame load rebuilds both lists
            // rather than adding to them.
            Model = new FriendsSceneModel();
            List<Friend> users = ((LoadFriendsCommand)command).users ;
            users.Sort(new FriendsComparer());
            Model.users = users;
            // temporaryUsers starts as a separate copy of the sorted list; Search later replaces
            // it with filtered lists.
            Model.temporaryUsers.AddRange(users);
            View.Model = Model;

            StateMachine.ApplyState<ChallengeFriendsState>();
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // Replaces the picture loader's texture dictionary with an empty one, so it no longer
            // refers to textures cached while this scene was open.
            MonoSingleton<SyroLio.Net.PictureLoader.PictureLoaderController>.Instance.Textures = new Dictionary<string, Texture2D>();
        }


        public void OnBack()
        {
            LoadScene<MainMenuSceneController>();
        }

        public override void OnBackClick()
        {
            base.OnBackClick();
            OnBack();
        }
    }
}
