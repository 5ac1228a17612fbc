/*
 * Loads Facebook friends for a list screen as a state command. OnStart reads the friend type from
 * its arguments and asks the Facebook controller for either friends already in the app or friends
 * not in it, limited by the configured maximum count and picture size. On success each result
 * becomes a Friend in users, marked in-game or not according to which request ran, and the command
 * finishes. On failure it finishes with false.
 */
namespace HOB.UI.FriendsList.Commands
{
    using System.Collections.Generic;
    using Domain;
    using SyroLio.Core;
    using SyroLio.Net.Facebook;
    using SyroLio.Net.Facebook.Commands;
    using SyroLio.Net.Facebook.Domain;
    using UnityEngine;

    public class LoadFriendsCommand : StateCommand
    {
        private bool isFriendsLoaded;
        private bool isNonFriendLoaded;

        private FriendsType _friendsType;

        public List<Friend> users = new List<Friend>();

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            Debug.Log("start load");

            // args must contain at least one element, and the first must hold a FriendsType value;
            // any type other than InGame takes the non-app branch.
            _friendsType = (FriendsType)args[0];

            if (_friendsType == FriendsType.InGame)
            {
                FacebookController.Instance.LoadAppFriends(new LoadFriendsCommandParams(AvatarInfo.PictureSize, AppConfig.FacebookConfig.kMaxLoadedFriends)).AddResponder(new Responder<FacebookLoadAppFriendsCommand>(OnFriendsLoad, OnFaultFriendsLoad));
            }
            else
            {
                FacebookController.Instance.LoadNonAppFriends(new LoadFriendsCommandParams(AvatarInfo.PictureSize, AppConfig.FacebookConfig.kMaxLoadedFriends)).AddResponder(new Responder<FacebookLoadNonAppFriendsCommand>(OnNonFriendsLoad, OnFaultFriendsLoad));
            }
        }

        void OnFriendsLoad(FacebookLoadAppFriendsCommand command)
        {
            AddUsers(command.CommandResult, true);
            FinishCommand();
        }

        void OnNonFriendsLoad(FacebookLoadNonAppFriendsCommand command)
        {
            AddUsers(command.CommandResult, false);
            FinishCommand();
        }

        /// <summary>
        /// Appends to users and never clears it, so the list holds only what this command's single
        /// request returned.
        /// </summary>
        void AddUsers(List<FacebookUser> facebookUsers, bool isInGame)
        {
            Debug.Log("load count = " + facebookUsers.Count);
            
            for (int i = 0; i < facebookUsers.Count; i++)
            {
                var newUser = new Friend();
                newUser.Id = facebookUsers[i].FacebookID;
                newUser.UserName = facebookUsers[i].UserName;
                newUser.SetNewAvatar(facebookUsers[i].FacebookPictureUrl);
                newUser.IsAlreadyInGame = isInGame;

                users.Add(newUser);
            }
        }

        /// <summary>
        /// One fault handler serves both requests, so a failure finishes the command with false
        /// whichever friend type was asked for.
        /// </summary>
        void OnFaultFriendsLoad(FacebookLoadFriendsCommand obj)
        {
            Debug.Log("error");
            FinishCommand(false);
        }
    }
}
