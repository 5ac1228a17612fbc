/*
 * Pop-up that keeps the game type passed to SetUp and raises OnStartChallenge with it when the
 * start button is clicked. On start it wires the button and sets the title from
 * Language.CurrentLanguage() for English or Norwegian. For any other code the title text is left
 * unchanged. The button listener is removed again in OnReleaseResources.
 */
using HOB.Domain;
using HOB.Net;
using SyroLio.Core;
using SyroLio.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace HOB.UI.MainMenu.Components
{
    public class SelectLanguagePopUp : PopUpComponent
    {
        [SerializeField]
        private Button _startButton;

        public event Action<GameType> OnStartChallenge;

        public SelectChallengeLanguageComponent _selectLanguageComponent;

        [SerializeField] private Text _titleText;

        private GameType _gameType;

        /// <summary>
        /// Call this before the start button can be pressed, or OnStartChallenge carries the
        /// default GameType.
        /// </summary>
        public void SetUp(GameType gameType)
        {
            _gameType = gameType;
        }

        protected override void OnStart()
        {
            base.OnStart();

            _startButton.onClick.AddListener(OnClickStartButton);

            LanguageCode code = Language.CurrentLanguage();
            if (code.Equals(LanguageCode.English))
            {
                _titleText.text = "Select  a  language";
            }
            else if (Language.CurrentLanguage().Equals(LanguageCode.Norwegian))
            {
                _titleText.text = "Velg  et  språk";
            }
        }

        void OnClickStartButton()
        {
            OnStartChallenge.SafeInvoke(_gameType);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _startButton.onClick.RemoveListener(OnClickStartButton);
        }
    }
}
