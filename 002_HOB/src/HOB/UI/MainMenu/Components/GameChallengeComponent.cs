/*
 * List item for one game challenge between the current person and an opponent. OnModelChanged
 * works out which side of the challenge is the player, then fills in the avatar, names, scores,
 * turn marks and winner highlight. It shows the your-turn, timer or remove blocks according to the
 * challenge type, and starts a ChallengeTimerCommand on the item's own state machine if the
 * challenge isn't finished. The buttons raise TurnClick, Remove and Reject with the model's
 * challenge. When the timer ends, the main menu scene controller is asked to refresh its view.
 */
using System;
using HOB.Domain;
using HOB.UI.MainMenu;
using HOB.UI.MainMenu.Commands;
using HOB.Utills;
using SyroLio.Core;
using SyroLio.Net.PictureLoader;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace HOB.UI.MainMenu.Components
{
    public class GameChallengeComponent : MGComponentWithModel<GameChallengeInfo>, IStateMachineContainer
    {
        public event Action<GameChallenge, GameChallengeType, Person> TurnClick;
        public event Action<GameChallenge> Remove;
        public event Action<GameChallenge> Reject;

        [Header("Opponent")]
        [SerializeField]
        private RemotePictureComponent _opponentAvatar;
        [SerializeField]
        public UnityEngine.UI.Text _opponentName;
        [SerializeField]
        private UnityEngine.UI.Text _opponentScore;

        [Header("Player")]
        [SerializeField]
        public UnityEngine.UI.Text _playerName;
        [SerializeField]
        private UnityEngine.UI.Text _playerScore;
        [SerializeField]
        private GameObject _trophey;

        [Header("Your Turn Buttons")]
        [SerializeField]
        private GameObject _yourTurnButtonsBlock;
        [SerializeField]
        private Button _accept;
        [SerializeField]
        private Button _reject;

        [Header("Other")]
        [SerializeField]
        private GameObject _timerBlock;
        [SerializeField]
        private Text _timer;
        [SerializeField]
        private Text _turnCount;
        [SerializeField]
        private GameObject _yourBlock;
        [SerializeField]
        private Button _remove;
        [SerializeField]
        private Button _panel;
        [SerializeField]
        private Text _gameLanguage;
        /// <summary>
        /// Owned by this item and built with the item as its container; it runs the challenge timer
        /// command.
        /// </summary>
        private SyroLio.Core.StateMachine _stateMachine;

        /// <summary>
        /// The player's and opponent's sides, matched by the current person's id and cleared on
        /// every model change.
        /// </summary>
        private GameChallangePerson _player;
        private GameChallangePerson _opponent;

        public GameChallengeComponent()
        {
            _stateMachine = new SyroLio.Core.StateMachine(this);
        }

        protected override void OnStart()
        {
            base.OnStart();
            // The panel and the accept button both lead to the same TurnClick.
            _panel.onClick.AddListener(OnClick);
            _remove.onClick.AddListener(RemoveChallenge);
            _accept.onClick.AddListener(OnClick);
            _reject.onClick.AddListener(OnReject);
        }

        private void OnReject()
        {
            Reject.SafeInvoke(Model.Challenge);
        }

        private void RemoveChallenge()
        {
            Remove.SafeInvoke(Model.Challenge);
        }

        private void OnClick()
        {
            TurnClick.SafeInvoke(Model.Challenge,
                Model.ChallengeType, Model.Opponent);
        }

        protected override void OnModelChanged(GameChallengeInfo model)
        {
            // The label comes from the current person's entry in the challenge: "NOR" for
            // Norwegian and "ENG" for anything else.
            _gameLanguage.text =
                model.Challenge.GetPlayer(AppModel.CurrentModelInstance.Person.Id).Language == LanguageCode.Norwegian
                    ? "NOR"
                    : "ENG";

            // Resets to the default layout first, since the same item can receive a different
            // model.
            _yourTurnButtonsBlock.SetActive(false);
            _timerBlock.SetActive(true);
            _yourBlock.SetActive(true);
            _remove.gameObject.SetActive(false);
            _trophey.SetActive(false);
            _player = null;
            _opponent = null;
            if (model.ChallengeType != GameChallengeType.Finished)
            {
                // The arguments follow ChallengeTimerCommand's order: the Text, then the seconds
                // waited.
                _stateMachine.Execute<ChallengeTimerCommand>(_timer,
                    model.TimeWaiting).AsyncToken
                    .AddResponder(new Responder<StateCommand>(OnTimerFinish));
            }

            string playerId = AppModel.CurrentModelInstance.Person.Id;
            // The current person may be the sender or the recipient. The recipient can be null. If
            // neither matches, _player stays null.
            if (playerId == model.Challenge.Sender.PersonId)
            {
                _player = model.Challenge.Sender;
                _opponent = model.Challenge.Recipient;
            }
            else if (model.Challenge.Recipient != null && playerId == model.Challenge.Recipient.PersonId)
            {
                _player = model.Challenge.Recipient;
                _opponent = model.Challenge.Sender;
            }

            // If the player's Show flag is false, the whole item is hidden and the rest is
            // skipped; the timer above has already started by then.
            if (_player != null && !_player.Show)
            {
                gameObject.SetActive(false);
                return;
            }
            
            if (model.Opponent != null)
            {
                // The default avatar is used when there's no URL or the opponent hides their
                // image.
                if (string.IsNullOrEmpty(model.Opponent.PictureUrl) || !Model.Opponent.IsShowImage)
                {
                    _opponentAvatar.LoadDefaultPicture();
                }
                else
                {
                    _opponentAvatar.LoadPicture(model.Opponent.PictureUrl, 100);
                }

                string opponentName = Model.Opponent.IsShowName ? Model.Opponent.Name : Language.Get("Opponent");
                string showName;
                // Names longer than 9 characters are cut to 9 plus "...": "abcdefghijk" becomes
                // "abcdefghi...".
                if (opponentName.Length > 9)
                {
                    showName = opponentName.Substring(0, 9) + "...";
                }
                else
                {
                    showName = opponentName;
                }

                _opponentName.text = showName;
            }
            else
            {
                _opponentAvatar.LoadDefaultPicture();
                // With no opponent model, the name shows LocalizationUtils.RandomPlayer.
                _opponentName.text = LocalizationUtils.RandomPlayer;
            }

            // The opponent's score shows only when the opponent side has a person id; otherwise it
            // shows "0".
            if (_opponent != null && !string.IsNullOrEmpty(_opponent.PersonId))
            {
                _opponentScore.text = _opponent.Score.ToString();
            }
            else
            {
                _opponentScore.text = "0";
            }

            // On your turn with zero turns played, accept/reject replace the timer and your block.
            // A finished challenge hides the timer and offers removal.
            if (_player.Turn == 0 && model.ChallengeType == GameChallengeType.YourTurn)
            {
                _yourTurnButtonsBlock.SetActive(true);
                _timerBlock.SetActive(false);
                _yourBlock.SetActive(false);
            }
            else if (model.ChallengeType == GameChallengeType.Finished)
            {
                _timerBlock.SetActive(false);
                _yourBlock.SetActive(true);
                _remove.gameObject.SetActive(true);
            }

            // Draws one "1" per turn taken: 3 gives "111", and 0 gives an empty string.
            _turnCount.text = Turn(_player.Turn);

            if (_player != null && _player.PersonId != null)
            {
                var oppSc = _opponent?.Score;
                // Winner only if the opponent's score is known and strictly lower, the game is
                // finished and the victory reason is MuchScore. A tie is not a win.
                var isWinner = oppSc != null && _player.Score > oppSc &&
                               model.Challenge.IsGameFinished() &&
                               model.Challenge.VictoryReason == VictoryReason.MuchScore;

                if (isWinner)
                {
                    _playerScore.color = Color.yellow;
                    _trophey.SetActive(true);
                    _playerName.color = Color.yellow;
                }
                else
                {
                    _playerScore.color = Color.white;
                    _trophey.SetActive(false);
                    _playerName.color = Color.white;
                }

                _playerScore.text = _player.Score.ToString();
            }
        }

        private void OnTimerFinish(StateCommand command)
        {
            // The cast throws if the current scene controller isn't a MainMenuSceneController.
            _timer.text = "00:00";

            if (Model != null)
            {
                ((MainMenuSceneController) UIManager.CurrentSceneController).UpdateView();
            }
        }

        private string Turn(int turn)
        {
            string word = string.Empty;
            for (int i = 0; i < turn; i++)
            {
                word += "1";
            }
            return word;
        }

        public void ActivatePanelButton(bool isInteractible)
        {
            _panel.interactable = isInteractible;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _panel.onClick.RemoveListener(OnClick);
            _remove.onClick.RemoveListener(RemoveChallenge);
            _accept.onClick.RemoveListener(OnClick);
            _reject.onClick.RemoveListener(OnReject);
        }

        /// <summary>
        /// Part of IStateMachineContainer; this item takes no action when a state ends.
        /// </summary>
        public void Next(StateCommand previousState)
        {
        }

        /// <summary>
        /// Gives the state machine the GameObject it works on.
        /// </summary>
        public GameObject GameObject
        {
            get { return gameObject; }
        }
    }
}
