/*
 * Friends-scene state that turns a challenge tap on a friend into either a match or a Facebook
 * invite. OnChallenge stores the tapped friend and opens the language pop-up, and the pop-up's
 * start event then acts on that stored friend. A friend already in the game gets a
 * CreateChallengeMessage through HobApp.CreateMatch, and a successful reply opens the game scene.
 * Any other friend is sent a Facebook game request. The three handlers are added after the base
 * state's wiring and removed on release.
 */
using HOB.Domain;
using HOB.Net.Commands;
using HOB.Net.Messages.GameChallange;

using HOB.UI.Game;
using HOB.UI.MainMenu;
using HOB.Utills;
using SyroLio.Core;
using SyroLio.Net.Facebook;
using SyroLio.Net.Facebook.Commands;
using SyroLio.UI;
using HOB.Net;
namespace HOB.UI.FriendsList.States
{
	public class ChallengeFriendsState : FriendsSceneState
    {
        /// <summary>
        /// Set by OnChallenge and read by OnStartGameClick, so a start event must come after a
        /// friend tap.
        /// </summary>
        private Friend curFriend;

		protected override void OnStart (object[] args) {
            // base.OnStart must run first: it sets Controller, which the View property reads.
            base.OnStart (args);
            View.FriendList.OnItemChallenge += OnChallenge;
            View.SelectLanguagePopUp.ClosePopUp += OnSelectLanguagePopClose;
            View.SelectLanguagePopUp.OnStartChallenge += OnStartGameClick;
        }

        private void OnStartGameClick(GameType obj)
        {
            if (curFriend.IsAlreadyInGame)
            {
                Person curOpponent = new Person
                {
                    Name = curFriend.UserName,
                    Id = curFriend.Id,
                    PictureUrl = curFriend.Avatar.PictureUrl
                };

                // The challenger is the current app user, and the language comes from AppModel's
                // game language setting.
                CreateChallengeMessage msg = new CreateChallengeMessage(AppModel.CurrentModelInstance.Person, curOpponent);
                msg.Language = AppModel.CurrentModelInstance.Gamelanguage;
                MonoSingleton<HobApp>.Instance.CreateMatch(msg).AddResponder(new Responder<HobRemoteCommand>(OnSuccess));

            }
            else
            {
                // The invite uses the configured title and text, an empty third argument and the
                // friend's id as recipient.
                MonoSingleton<FacebookController>.Instance.SendGameRequest(new GameRequestParams(AppConfig.FacebookConfig.kGameInviteTitle, AppConfig.FacebookConfig.kGameInviteText, string.Empty, curFriend.Id)).AddResponder(new Responder<FacebookSendGameRequestCommand>(OnInviteFinished));
            }
        }

        private void OnSelectLanguagePopClose()
        {
        }

        private void OnChallenge(Friend friend)
        {
            curFriend = friend;
            View.SelectLanguagePopUp.Show();
        }

        private void OnInviteFinished(FacebookSendGameRequestCommand command)
        { 
            if (command.CommandResult)
            { 
            }
        }

        private void OnSuccess(HobRemoteCommand command)
        {

            // The cast expects CreateMatch's reply message to be a CreateChallengeResponseMessage.
            CreateChallengeResponseMessage response = (CreateChallengeResponseMessage)command.ResponseMessage;
            Controller.LoadScene<GameSceneController>(response.GameChallenge, response.Opponent,false,true);
        
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // Removes the same three handlers, so the view's events stop calling into this state
            // after release.
            View.FriendList.OnItemChallenge -= OnChallenge;
            View.SelectLanguagePopUp.ClosePopUp -= OnSelectLanguagePopClose;
            View.SelectLanguagePopUp.OnStartChallenge -= OnStartGameClick;

        }
  
	}
}
