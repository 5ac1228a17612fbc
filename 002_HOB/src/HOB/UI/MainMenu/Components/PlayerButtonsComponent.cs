/*
 * Holds four player menu buttons: profile, friend list, leaderboard and achievements.
 */
using SyroLio.UI;
using UnityEngine.UI;

namespace HOB.UI.MainMenu.Components
{
    public class PlayerButtonsComponent : MGComponent
    {
        public Button ProfileButton;
        public Button FriendListButton;
        public Button LeaderBoardButton;
        public Button AchievementButton;
    }
}
