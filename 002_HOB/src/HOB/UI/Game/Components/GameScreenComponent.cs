/*
 * Holds inspector-wired references for the game screen. CustomInputField uses the first category's
 * label, the blocking image and the current-input label to highlight the field being edited.
 */
using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI;
namespace HOB.UI.Game.Components
{
    public class GameScreenComponent : MGComponent
    {
        [SerializeField]
        internal TimerComponent timer;

        [SerializeField]
        internal Text CurrentInputTextLabel;

        [SerializeField]
        internal GameObject BlockingImage;

        [SerializeField]
        internal Button stopButton;

        [SerializeField]
        internal CustomInputField[] categories;

        [SerializeField]
        internal Image langUser;

        [SerializeField]
        internal Image langOpponent;
    }
}
