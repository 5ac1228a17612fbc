/*
 * Fills one row of a round summary from a PlayerProgressInfo: the round caption, both scores and a
 * slider. A score of -1 means that side has no score yet. The player side then shows a "your turn"
 * text or dashes, depending on the round's flags. The opponent side shows "Hidden" unless the
 * round is closed, and dashes once it is finished. The images appear only when both scores exist.
 * The slider is updated only when the opponent score exists.
 */
namespace HOB.UI.Game.Components
{
    using Domain;
    using SyroLio.UI;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class RoundProgressBar : MGComponentWithModel<PlayerProgressInfo>
    {
        [SerializeField]
        private Text _playerScore;

        [SerializeField]
        private Text _opponentScore;

        [SerializeField]
        private TextMeshProUGUI _round;

        [SerializeField]
        private int _roundVal;

        [SerializeField]
        private Slider _progress;

        [SerializeField]
        private GameObject[] _progressImages;

        protected override void OnModelChanged(PlayerProgressInfo model)
        {
            // The round number comes from the inspector value, not the model, so each row keeps a
            // fixed round number.
            this._round.text = Language.Get("Round") + " " + this._roundVal;

            // All images are hidden first, so a row that gets a new model does not keep images
            // from the earlier one.
            for (int i = 0; i < _progressImages.Length; i++)
            {
                this._progressImages[i].SetActive(false);
            }

            if (model.PlayerScore != -1)
            {
                this._playerScore.text = model.PlayerScore.ToString();
            }
            else if (model.isCurrentRound)
            {
                this._playerScore.text = Language.Get("YourTurn").ToUpper();
            }
            else if (model.isClosed)
            {
                _playerScore.text = "-";
                _opponentScore.text = "-";
            }
            else if (model.isFinished)
            {
                _playerScore.text = "-";
                _opponentScore.text = "-";
            }

            if (model.OpponentScore != -1)
            {
                this._opponentScore.text = model.OpponentScore.ToString();

                if (model.PlayerScore != -1)
                {
                    for (int i = 0; i < _progressImages.Length; i++)
                    {
                        this._progressImages[i].SetActive(true);
                    }
                }


                // prevent 0 for when player and opponent has 0 for their score 
                this._progress.maxValue = model.PlayerScore + model.OpponentScore + 1;
                // The slider splits the bar at the player's share. Scores 3 and 5 give max 9 and
                // value 3.5. Scores 0 and 0 give max 1 and value 0.5, the centre.
                this._progress.value = model.PlayerScore + 0.5f;
            }
            else if (!model.isClosed)
            {
                this._opponentScore.text = Language.Get("Hidden").ToUpper(); 
                if (model.isFinished)
                {
                    _opponentScore.text = "-";
                }
            }
        }
    }
}
