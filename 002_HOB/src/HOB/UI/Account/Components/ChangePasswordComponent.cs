/*
 * Password-change form that checks both entries when send is clicked and, if they pass, only logs
 * the attempt.
 */
namespace HOB.UI.Account.Components
{
    using SyroLio.UI;
    using UnityEngine;
    using UnityEngine.UI;

    public class ChangePasswordComponent : MGComponent
    {
        [SerializeField]
        InputField _newPassword;

        [SerializeField]
        InputField _repeatePassword;

        [SerializeField]
        Button _sendPassword;

        protected override void OnStart()
        {
            base.OnStart();
            _sendPassword.onClick.AddListener(Send);
        }

        void Send()
        {
            if (IsPasswordsValid())
            {
                Debug.Log("Send password");
            }
        }

        bool IsPasswordsValid()
        {
            // True only when both fields are non-empty and identical: "abc" and "abc" pass, while
            // "abc" and "abd", or any empty field, fail.
            return !((string.IsNullOrEmpty(_newPassword.text) || (string.IsNullOrEmpty(_repeatePassword.text))) || _newPassword.text != _repeatePassword.text);
        }
    }
}
