/*
 * Shows a login error message in a block that becomes visible when a message is shown. The enum
 * lists the password and email errors that the block turns into localized text.
 */
using HOB.Utills;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Sources.HOB.UI.Login.Components
{
    public enum PasswordErrorType
    {
        Incorrect,
        RepeatError,
        EmailIsNotValid
    }
    
    public class ErrorBlockComponent : MGComponent
    {
        public Button OkeyButton;

        [SerializeField] private Text _message;

        public void ShowMessage(string message)
        {
            gameObject.SetActive(true);
            _message.text = message;
        }

        public void ShowMessage(PasswordErrorType error) => 
            ShowMessage(GetErrorMessage(error));

        /// <summary>
        /// EmailIsNotValid and RepeatError each have their own text; Incorrect, and any other
        /// value, gets the incorrect-password text.
        /// </summary>
        public string GetErrorMessage(PasswordErrorType error)
        {
            if (error == PasswordErrorType.EmailIsNotValid)
                return Language.Get("InvalidEmail");
            
            if (error == PasswordErrorType.RepeatError)
                return LocalizationUtils.RepeatPasswordError;
            
            return LocalizationUtils.IncorrectPassword;
        }
    }
}
