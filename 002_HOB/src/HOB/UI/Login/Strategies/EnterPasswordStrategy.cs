/*
 * Sets up the login view to ask for an existing password: hides the repeat input and turns the
 * main input into a password field.
 */
using HOB.Utills;
using HOB.UI.Login.Strategies.Interfaces;
using UnityEngine.UI;

namespace HOB.UI.Login.Strategies
{
    public class EnterPasswordStrategy : ILoginStrategyInterface
    {
        public EnterPasswordStrategy()
        {
        }

        public void SetUp(LoginSceneView View)
        {
            // Hidden so a repeat field shown by CreatePasswordStrategy doesn't stay visible.
            View.AccountComponent.RepeatPassword.gameObject.SetActive(false);
            View.AccountComponent.EmailPassword.gameObject.SetActive(true);
            View.AccountComponent.EmailPassword.SetUp(InputField.ContentType.Password,
                Language.Get("Password"),
                Language.Get("PleaseEnterPassword"),
                Language.Get("EnterPassword"),
                string.Empty);
        }
    }
}
