/*
 * Observable list of challenges that the scene controller fills and the menu view draws.
 */
using System.Collections.Generic;
using HOB.Domain;
using SyroLio.Core;
using SyroLio.UI;

namespace HOB.UI.MainMenu
{
    public class MainMenuModel : Observable
    {
        public List<GameChallengeInfo> challenges = new List<GameChallengeInfo>();
    }
}
