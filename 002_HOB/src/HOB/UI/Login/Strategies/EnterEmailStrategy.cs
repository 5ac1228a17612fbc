/*
 * Sets up the login view to ask for an email: hides the repeat-password input and turns the main
 * input into an email field with localized texts.
 */
using HOB.Utills;
using HOB.UI.Login.Strategies.Interfaces;
using UnityEngine.UI;

namespace HOB.UI.Login.Strategies
{
    public class EnterEmailStrategy : ILoginStrategyInterface
    {
        public EnterEmailStrategy()
        {
        }

        public void SetUp(LoginSceneView View)
        {
            // Hidden so a repeat field shown by CreatePasswordStrategy doesn't stay visible.
            View.AccountComponent.RepeatPassword.gameObject.SetActive(false);
            View.AccountComponent.EmailPassword.gameObject.SetActive(true);
            View.AccountComponent.EmailPassword.SetUp(InputField.ContentType.EmailAddress,
                Language.Get("Email"),
                Language.Get("EnterYourEmail"),
                Language.Get("YourEmail"),
                string.Empty);
        }
    }
}
