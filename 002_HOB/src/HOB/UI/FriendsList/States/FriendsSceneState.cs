/*
 * Base state for the friends scene. It finds the FriendsSceneController on its own GameObject and
 * wires the view's exit, back, settings, request and search controls, then removes the same
 * listeners on release. View and Model are read through the controller on every access, so they
 * follow the model that OnLoadFriends replaces. Search filters friends by name and marks the model
 * changed. The request button loads non-game friends.
 */
using HOB.UI.FriendsList.Commands;
using SyroLio.Core;
using UnityEngine;

namespace HOB.UI.FriendsList.States
{
	public class FriendsSceneState : StateCommand {

		protected FriendsSceneController Controller { get; set; }
		protected FriendsSceneView View { get { return Controller.View; } }

		protected FriendsSceneModel Model { get { return Controller.Model; } }

		protected override void OnStart (object[] args) {
            base.OnStart (args);
			// GetComponent needs the controller on the same GameObject as this state; every View
			// and Model access depends on it.
			Controller = GetComponent <FriendsSceneController> ();

            View.ExitButton.onClick.AddListener(Exit);
            View.BackButton.onClick.AddListener(Back);
            View.SettingsButton.onClick.AddListener(Settings);
            View.RequestFriends.onClick.AddListener(OnRequest);
            View.SearchField.onValueChanged.AddListener(Search);
        }

        private void Search(string arg0)
        {
            // Model stays null until friends have loaded, so typing before then does nothing.
            if (Model != null)
            {
                if (!string.IsNullOrEmpty(arg0))
                {
                    // A non-empty query builds a new list of users whose UserName contains it,
                    // ignoring case in the current culture: "an" keeps "Dan" and "ANNA" but drops
                    // "Bob".
                    Model.temporaryUsers = new System.Collections.Generic.List<Domain.Friend>();
                    for (int i = 0; i < Model.users.Count; i++)
                    {
                        if (Model.users[i].UserName.IndexOf(arg0, System.StringComparison.CurrentCultureIgnoreCase) != -1)
                        {
                            Model.temporaryUsers.Add(Model.users[i]);
                        }
                    }
                }
                else
                {
                    // An empty query shows every user; temporaryUsers then refers to the same list
                    // as users, not a copy.
                    Model.temporaryUsers = Model.users;
                }
                Model.SetChanged();
            }
        }

        private void OnRequest()
        {
            
            // Uses the same route as the first load but with FriendsType.NonGame; the result
            // rebuilds the model through Controller.OnLoadFriends.
            Controller.StateMachine.Execute<LoadFriendsCommand>(FriendsType.NonGame).AsyncToken.AddResponder(new Responder<StateCommand>(Controller.OnLoadFriends));
        }

        private void Exit()
        {
            Controller.LoadScene<MainMenu.MainMenuSceneController>();
        }

        private void Back()
		{
            Controller.OnBack();
		}

        private void Settings()
		{

		}

		protected override void OnReleaseResources () {
            base.OnReleaseResources ();
            // Each removal matches an AddListener in OnStart; delegates to the same method on the
            // same instance compare equal, so the method-group form finds them.
            View.ExitButton.onClick.RemoveListener(Exit);
            View.BackButton.onClick.RemoveListener(Back);
            View.SettingsButton.onClick.RemoveListener(Settings);
            View.RequestFriends.onClick.RemoveListener(OnRequest);
            View.SearchField.onValueChanged.RemoveListener(Search);
        }


	}
}
