/*
 * Wraps one category InputField on the game screen. The first typed character is upper-cased.
 * Clicking the field shows its label text in the screen's shared current-input label over a
 * blocking image. Ending the edit plays a sound and restores the top category label.
 */
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace HOB.UI.Game.Components
{
    public class CustomInputField : MGComponent, IPointerClickHandler
    {
        public InputField Input;

        public Text Label;

        [SerializeField]
        private GameScreenComponent GameScreen;

        public void Awake()
        {
            // Falls back to an InputField on the same GameObject when none is assigned in the
            // inspector.
            if(Input == null)
            {
                Input = GetComponent<InputField>();
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            Input.onEndEdit.AddListener(OnEndEdit);
            Input.onValidateInput += OnValidateCustom;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            ChangeTopCategory(true);
        }

        private void OnEndEdit(string arg0)
        {
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.EnterText, -1);
            ChangeTopCategory(false);
        }

        private char OnValidateCustom(string text, int charindex, char addedchar)
        {
            return OnValueChanged(charindex, addedchar);
        }

        /// <summary>
        /// Only a character inserted at index 0 is upper-cased: typing "paris" yields "Paris", and
        /// later characters stay as typed.
        /// </summary>
        private char OnValueChanged(int index, char input)
        {
            if (index == 0)
            {
                input = char.ToUpper(input);
            }
            return input;
        }

        /// <summary>
        /// flag true hides categories[0]'s label and shows the blocking image and the current-input
        /// label with this field's text; false reverses that.
        /// </summary>
        private void ChangeTopCategory(bool flag)
        {
            GameScreen.categories[0].Label.gameObject.SetActive(!flag);
            GameScreen.BlockingImage.SetActive(flag);
            GameScreen.CurrentInputTextLabel.text = Label.text;
            GameScreen.CurrentInputTextLabel.gameObject.SetActive(flag);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            Input.onValidateInput -= OnValidateCustom;
        }
    }
}
