/*
 * Wraps one labelled text input: SetUp sets the content type, title, hint, placeholder and
 * optional starting text, and the input's events are passed on as two C# events. Text changes
 * while typing go out through ValueChanged, which is hooked once in OnStart. Finishing an edit
 * plays a sound and goes out through Submit, which is hooked in SetUp and unhooked in
 * OnReleaseResources, so Submit can fire only after SetUp has run.
 */
using System;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace HOB.UI.Login.Components
{
    public class CustomEditTextComponent : MGComponent
    {
        [SerializeField] private Text _title;
        [SerializeField] private Text _hint;
        [SerializeField] private InputField _input;
        [SerializeField] private Text _placeholder;

        public event Action<string> ValueChanged;
        public event Action<string> Submit;
        
        public string InputValue => _input.text;

        public void SetInputInteractable(bool interactable) => _input.interactable = interactable;

        protected override void OnStart()
        {
            base.OnStart();

            _input.onValueChanged.AddListener(OnValueChanged);
        }

        private void OnValueChanged(string arg0) =>
            ValueChanged.SafeInvoke(arg0);

        public void SetUp(InputField.ContentType type, string title = "", string hint = "", string placeholder = "", string name = "")
        {
            // Clearing first means a call without a name leaves the field empty rather than
            // keeping the previous text.
            _input.text = string.Empty;
            _input.contentType = type;
            _title.text = title;
            _hint.text = hint;
            _placeholder.text = placeholder;

            // A non-empty name fills the field after that clear, for example to show an email that
            // was already entered.
            if (string.IsNullOrEmpty(name) == false)
                _input.text = name;

            _input.onEndEdit.AddListener(OnEndEdit);
        }

        private void OnEndEdit(string arg0)
        {
            SoundManager.Instance.PlayEffect(SoundEffect.EnterText);
            Submit.SafeInvoke(arg0);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _input.onEndEdit.RemoveListener(OnEndEdit);
        }
    }
}
