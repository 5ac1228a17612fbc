/*
 * Friends-scene view that exposes the buttons, search field and pop-up that the states wire up. On
 * start it gives the friend list widget a fresh FriendListInfo. On each model change it passes
 * that widget the filtered temporaryUsers list by reference and marks it changed.
 */
using HOB.UI.Menu.Elements;
using HOB.UI.MainMenu.Components;
using SyroLio.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace HOB.UI.FriendsList {
	public class FriendsSceneView : MGComponentWithModel<FriendsSceneModel>{
		public Button ExitButton; 
		public Button BackButton;
		public Button SettingsButton;

        public Transform ElementsParent;

        public Button RequestFriends;
        public InputField SearchField;

        public MenuLevelListController FriendList;

        public SelectLanguagePopUp SelectLanguagePopUp;
        
		protected override void OnStart () {
			base.OnStart ();
            FriendList.Model = new FriendListInfo();
		}

		protected override void OnModelChanged (FriendsSceneModel model) {
			FriendList.Model.users = model.temporaryUsers;
			FriendList.Model.SetChanged();
		}
	}
}
