/*
 * Language switcher. Each toggle's Change event reports a language code. If that code differs from
 * the current language, the component switches Language, recolors the flags, turns the arrow and
 * raises ChangeLanguage. On Awake it shows the current language and subscribes to every toggle.
 */
using System;
using HOB.Domain;
using HOB.Utills;
using UnityEngine;
using UnityEngine.UI;

namespace HOB.UI.MainMenu.Components
{
    public class ChangeLanguageComponent : MonoBehaviour
    {
        public event Action ChangeLanguage;

        [SerializeField]
        private ToggleComponent[] _buttons;
        [SerializeField]
        private Image _engFlag;
        [SerializeField]
        private Image _norwFlag;
        [SerializeField]
        private Color _disabledColor;
        [SerializeField]
        private Transform _arrow;


        private void Awake()
        {
            SetArrow();
            for (int i = 0; i < _buttons.Length; i++)
            {
                _buttons[i].Change += OnChangeLanguage;
            }
        }

        void SetArrow()
        {
            // The active language's flag is white and the other gets _disabledColor.
            _engFlag.color = Language.CurrentLanguage() == LanguageCode.English ? Color.white : _disabledColor;
            _norwFlag.color = Language.CurrentLanguage() == LanguageCode.Norwegian ? Color.white : _disabledColor;

            // Despite its name, this angle is applied to the Y axis: 0° for Norwegian and 180° for
            // any other language.
            float angleZ = Language.CurrentLanguage() == LanguageCode.Norwegian ? 0 : 180;
            _arrow.localEulerAngles = new Vector3(_arrow.localEulerAngles.x, angleZ, _arrow.localEulerAngles.z);
        }

        void OnChangeLanguage(LanguageCode language)
        {
            // Picking the language already in use does nothing, so listeners aren't told of a
            // change.
            if (Language.CurrentLanguage() != language)
            {
                Language.SwitchLanguage(language);
                SetArrow();
                ChangeLanguage.SafeInvoke();
            }
        }
    }
}
