/*
 * Dialog that shows a text message. ShowMessage sets the text and activates the dialog, and its OK
 * button deactivates it again. The OK listener is added in OnStart and removed in
 * OnReleaseResources.
 */
using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI;

namespace HOB.UI.MainMenu.Components
{
    public class MessageDialogComponent : MGComponent
    {
        [SerializeField]
        private Button _okeyButton;
        [SerializeField]
        private Text _message;

        protected override void OnStart()
        {
            base.OnStart();
            _okeyButton.onClick.AddListener(OnOkeyClick);
        }

        /// <summary>
        /// Only hides the dialog; the message text stays until the next ShowMessage.
        /// </summary>
        void OnOkeyClick()
        {
            gameObject.SetActive(false);
        }

        public void ShowMessage(string message)
        {
            _message.text = message;
            gameObject.SetActive(true);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _okeyButton.onClick.RemoveListener(OnOkeyClick);
        }
    }
}
