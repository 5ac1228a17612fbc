/*
 * Holds references to the round summary screen's parts for other code to fill: the per-round bars,
 * the buttons, the total and reason texts, the player frames and the score background.
 */
namespace HOB.UI.Game.Components
{
    using SyroLio.UI;
    using Sources.HOB.UI.Game.Components;
    using UnityEngine.UI;
    using UnityEngine;

    public class RoundProgressScreen: MGComponent
    {
        public RoundProgressBar[] Progreses;
        public Button Next;
        public Button HomeButton;

        public Text PlayerTotalScore;
        public Text OpponentTotalScore;
        public Text VictoryReasone;

        public PlayerScoreComponent PlayerFrame;
        public PlayerScoreComponent OpponentFrame;
        
        public Image ScoreBack;
    }
}
