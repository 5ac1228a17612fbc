/*
 * Holds the cancel button of the searching dialog.
 */
using SyroLio.UI;
using UnityEngine.UI;

namespace HOB.UI.MainMenu.Components
{
    public class SearchingDialogComponent : MGComponent
    {
        public Button CancelButton;
    }
}
