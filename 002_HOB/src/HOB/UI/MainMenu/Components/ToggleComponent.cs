/*
 * Forwards every value change of its Toggle, whether on or off, as the configured LanguageCode
 * through the Change delegate. With no subscriber nothing happens.
 */
using System;
using HOB.Domain;
using HOB.UI.MainMenu.Components;
using UnityEngine;
using UnityEngine.UI;

namespace HOB.UI.MainMenu.Components
{
    public class ToggleComponent : MonoBehaviour
    {
        public Toggle Toggle;

        public LanguageCode LanguageCode;

        public Action<LanguageCode> Change;

        void Awake()
        {
            Toggle.onValueChanged.AddListener(OnChangeLanguage);
        }

        private void OnChangeLanguage(bool arg0)
        {
            if (Change != null)
            {
                Change(LanguageCode);
            }
        }
    }
}
