/*
 * Keeps the challenge language in the shared app model and shows it on two flag images, optional
 * frames and an arrow. On Awake it first fills in an unset language and paints the visuals, then
 * subscribes to the Change callback of every toggle in _buttons. When a toggle reports a language
 * that differs from the stored one, the model is updated, the visuals are repainted and
 * ChangeLanguage is raised. A report of the language already stored does nothing.
 */
using System;
using HOB.Domain;
using HOB.UI.Components;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace HOB.UI.MainMenu.Components
{
    public class SelectChallengeLanguageComponent : MonoBehaviour
    {
        #region serializeField
        [SerializeField] private ToggleComponent[] _buttons;

        [SerializeField] private Image _engFlag;
        [SerializeField] private Image _norwFlag;
        [SerializeField] private Image _engFlagFrame;
        [SerializeField] private Image _norwFlagFrame;

        [SerializeField] private Color _disabledColor;

        [SerializeField] private Transform _arrow;

        #endregion

        public event Action ChangeLanguage;

        void Awake()
        {
            SetArrow();
            for (int i = 0; i < _buttons.Length; i++)
            {
                _buttons[i].Change += OnChangeLanguage;
            }
        }

        void SetArrow()
        {
            // NONE means no choice has been made yet, so it is replaced with
            // Language.CurrentLanguage() before the flags compare against it.
            if (AppModel.CurrentModelInstance.Gamelanguage == LanguageCode.NONE)
                AppModel.CurrentModelInstance.Gamelanguage = Language.CurrentLanguage();

            _engFlag.color = (AppModel.CurrentModelInstance.Gamelanguage != LanguageCode.English) ? _disabledColor : Color.white;
            _norwFlag.color = (AppModel.CurrentModelInstance.Gamelanguage != LanguageCode.Norwegian) ? _disabledColor : Color.white;

            // The frames are optional, and they are switched only when both are assigned.
            if (_engFlagFrame != null && _norwFlagFrame != null)
            {
                _engFlagFrame.gameObject.SetActive(AppModel.CurrentModelInstance.Gamelanguage == LanguageCode.English);
                _norwFlagFrame.gameObject.SetActive(AppModel.CurrentModelInstance.Gamelanguage == LanguageCode.Norwegian);
            }
            // The arrow's yaw is 0 for Norwegian and 180 for any other language, English included.
            // The x and z angles are kept.
            float endAngle = (AppModel.CurrentModelInstance.Gamelanguage != LanguageCode.Norwegian) ? 180 : 0;
            _arrow.localEulerAngles = new Vector3(_arrow.localEulerAngles.x, endAngle, _arrow.localEulerAngles.z);
        }

        void OnChangeLanguage(LanguageCode language)
        {
            Debug.LogWarning(language);
            // ToggleComponent reports on every value change, including turning off. This guard
            // keeps a report of the current language from repainting or raising ChangeLanguage.
            if (AppModel.CurrentModelInstance.Gamelanguage != language)
            {
                AppModel.CurrentModelInstance.Gamelanguage = language;
                SetArrow();
                ChangeLanguage.SafeInvoke();
            }
        }
    }
}
