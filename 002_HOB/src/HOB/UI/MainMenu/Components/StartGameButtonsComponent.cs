/*
 * Turns clicks on the two game-type buttons into OnButtonPlayPressed, carrying the GameType set on
 * the clicked button. OnStart enables both buttons and adds the listeners. OnReleaseResources
 * removes the same method references.
 */
using System;
using HOB.Domain;
using SyroLio.UI;
using UnityEngine;

namespace HOB.UI.MainMenu.Components
{
    public class StartGameButtonsComponent : MGComponent
    {
        public GameTypeButtonComponent RandomGame;
        public GameTypeButtonComponent FriendsChallenge;

        public event Action<GameType> OnButtonPlayPressed;
        protected override void OnStart()
        {
            base.OnStart();
            RandomGame.Button.interactable =  true;
            FriendsChallenge.Button.interactable = true;
            RandomGame.Button.onClick.AddListener(RandomOpponent);
            FriendsChallenge.Button.onClick.AddListener(FriendOpponent);
        }

        private void RandomOpponent()
        {
            ChooseGame(RandomGame);
        }


        void FriendOpponent()
        {
            ChooseGame(FriendsChallenge);
        }

        /// <summary>
        /// Both handlers funnel here. The reported type comes from the button component's own
        /// GameType, not from which handler ran.
        /// </summary>
        void ChooseGame(GameTypeButtonComponent button)
        {
            OnButtonPlayPressed.SafeInvoke(button.GameType);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            RandomGame.Button.onClick.RemoveListener(RandomOpponent);
            FriendsChallenge.Button.onClick.RemoveListener(FriendOpponent);
        }
    }
}
