/*
 * Splits friends into those in the game and those not.
 */
namespace HOB.UI.FriendsList.Commands
{
    public enum FriendsType
    {
        InGame,
        NonGame
    }
}
