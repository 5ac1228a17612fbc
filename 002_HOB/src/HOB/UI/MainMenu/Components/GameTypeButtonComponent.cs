/*
 * Holds a button together with the game type it stands for.
 */
using HOB.Domain;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine.UI;

namespace HOB.UI.MainMenu.Components
{
    public class GameTypeButtonComponent : MGComponent
    {
        public Button Button;
        public GameType GameType;
    }
}
