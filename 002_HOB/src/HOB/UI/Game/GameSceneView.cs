/*
 * Holds the game scene's widgets and keeps the top score bar in step with GameModel. Each model
 * change rescales the progress slider to the sum of both scores, animates it to the player's score
 * and writes both score texts. SetupPlayers loads both avatars, sets the names, equalizes the name
 * text sizes and fills the player frames on both progress screens with score 0.
 */
namespace HOB.UI.Game
{
    using Domain;
    using SyroLio.Net.PictureLoader;
    using SyroLio.UI;
    using Sources.HOB;
    using UI.Game.Components;
    using UnityEngine;
    using UnityEngine.UI;
    using System.Collections.Generic;
    using HOB.UI.MainMenu.Components;
    using HOB.UI.Components;

    public class GameSceneView : MGComponentWithModel<GameModel>
    {
        [SerializeField]
        internal GameScreenComponent GameScreenComponent;

        [SerializeField]
        internal GameReportScreenComponent GameReportScreenComponent;

        [SerializeField]
        internal Text OpponentScore;

        [SerializeField]
        internal Text PlayerScore;

        [SerializeField]
        internal RemotePictureComponent PlayerAvatar;

        [SerializeField]
        internal RemotePictureComponent OpponentAvatar;

        [SerializeField]
        internal Text PlayerName;

        [SerializeField]
        internal Text OpponentName;

        public ConnectionErrorPopUp ConnectionErrorPopUp;

        public List<Image> FlagsPlayers;
        public List<Sprite> Flags;

        public ConsistantTextSize consistantTextSize;

        public GameObject WaitingBar;

        public PlayersProgress ProgressBar;
        public Letter LetterGame;
        public Letter LetterReport;

        public RoundProgressScreen ProgressScreen;
        public GameObject TopBar;

        public RoundProgressScreen ProgressScreenCreator;

        protected override void OnModelChanged(GameModel model)
        {
            // The bar shows the player's share of the total. Scores 30 and 10 give max 40 and
            // value 30, three quarters toward the player. With both at 0 the max would be 0, so
            // the max is 1 and the value 0.5.
            ProgressBar.Max = Model.Score + Model.OpponentScore;
            if (model.Score == 0 && model.OpponentScore == 0)
            {
                ProgressBar.Max = 1; //to set center
                ProgressBar.Value = 0.5f;
            }
            else
            {
                ProgressBar.Value = Model.Score;
            }

            OpponentScore.text = Model.OpponentScore.ToString();
            PlayerScore.text = Model.Score.ToString();
        }

        public void SetupPlayers(string playerURL, string opponentURL, string playerName, string opponentName)
        {
            // Null URLs become empty strings before loading.
            var playerPath = playerURL ?? string.Empty;
            PlayerAvatar.LoadPicture(playerPath, AvatarInfo.PictureSize);

            var opponentPath = opponentURL ?? string.Empty;
            OpponentAvatar.LoadPicture(opponentPath, AvatarInfo.PictureSize);

            PlayerName.text = playerName;
            OpponentName.text = opponentName;

            // The list is cleared before adding, so repeated calls do not pile up entries.
            consistantTextSize.m_TextList.Clear();

            consistantTextSize.m_TextList.Add(PlayerName, OpponentName);
            consistantTextSize.SetSizes();

            // PlayerScoreComponent.SetUp sets the name and avatar only on its first call, so later
            // calls change only the score.
            ProgressScreen.PlayerFrame.SetUp(0, playerName, playerPath);
            ProgressScreen.OpponentFrame.SetUp(0, opponentName, opponentPath);

            ProgressScreenCreator.PlayerFrame.SetUp(0, playerName, playerPath);
            ProgressScreenCreator.OpponentFrame.SetUp(0, opponentName, opponentPath);
        }
    }
}
