/*
 * Pop-up telling the player that a connection problem means their attempt won't count. OnStart
 * fills the title, the reason and the optional button label in the current language. Only English
 * and Norwegian set texts; any other language leaves the serialized texts unchanged.
 */
using HOB.Domain;
using HOB.Utills;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SyroLio.UI;
using System;
using SyroLio.Core;

namespace HOB.UI.MainMenu.Components
{
    public class ConnectionErrorPopUp : PopUpComponent
    {
        [SerializeField]
        private TextMeshProUGUI _buttonText;
        [SerializeField]
        private UnityEngine.UI.Text _titleText;
        [SerializeField]
        private UnityEngine.UI.Text _reasonText;

        public override void Show()
        {
            base.Show();
            // The base Show already activates the object; this subclass activates it as well.
            gameObject.SetActive(true);
        }

        protected override void OnStart()
        {
            base.OnStart();

            LanguageCode language = Language.CurrentLanguage();
            if (language.Equals(LanguageCode.English))
            {
                _titleText.text = "Connection ussue";
                _reasonText.text = "There was a problem with the connection. Your attempt will not be considered.";

                // The button label is optional, so it is null-checked and the titles are not.
                if (_buttonText != null)
                {
                    _buttonText.text = "CONTINUE";
                }
            }
            else if(Language.CurrentLanguage().Equals(LanguageCode.Norwegian))
            {
                _titleText.text = "Tilkoblingsproblem";
                _reasonText.text = "Det oppsto et problem med forbindelsen. Ditt forsøk vil ikke bli vurdert.";

                if (_buttonText != null)
                {
                    _buttonText.text = "FORTSETTE";
                }
            }
        }

        /// <summary>
        /// Releases nothing beyond the base class.
        /// </summary>
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
        }
    }
}
