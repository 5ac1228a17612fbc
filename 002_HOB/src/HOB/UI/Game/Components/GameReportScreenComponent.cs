/*
 * Holds the report screen's inspector-wired widgets: the score, time and opponent labels, the
 * replay and home buttons, the answer elements, the win and lose particles, and the bottom panel.
 * AnimateReportScreenCommand reads and animates these.
 */
using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI;

namespace HOB.UI.Game.Components {
    public class GameReportScreenComponent : MGComponent {
        [SerializeField]
        internal Text score;

        [SerializeField]
        internal Text time;
		
        [SerializeField]
        internal Text opponent;
		
        [SerializeField]
        internal Button replayButton;

        [SerializeField]
        internal Button homeSmallButton;
		
        [SerializeField]
        internal Button homeBigButton;

        [SerializeField]
        internal GameAnswerElement[] answerElements;

        public GameObject WinParticle;

        public GameObject LoseParticle;

        public ParticleSystem Win;

        public ParticleSystem Lose;

        public GameObject DownPanel;
    }
}
