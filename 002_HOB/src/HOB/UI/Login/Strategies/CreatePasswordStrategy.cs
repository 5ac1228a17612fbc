/*
 * Sets up the login view to create a password: shows both the main input and the repeat input, and
 * sets both to password content with localized texts.
 */
using HOB.Utills;
using HOB.UI.Login.Strategies.Interfaces;
using UnityEngine.UI;

namespace HOB.UI.Login.Strategies
{
    public class CreatePasswordStrategy : ILoginStrategyInterface
    {
        public CreatePasswordStrategy()
        {
        }

        public void SetUp(LoginSceneView View)
        {
            // RepeatPassword is switched on here because the other strategies hide it.
            View.AccountComponent.RepeatPassword.gameObject.SetActive(true);
            View.AccountComponent.EmailPassword.gameObject.SetActive(true);
            View.AccountComponent.EmailPassword.SetUp(InputField.ContentType.Password,
                Language.Get("Password"),
                string.Empty,
                Language.Get("EnterPassword"),
                string.Empty);

            View.AccountComponent.RepeatPassword.SetUp(InputField.ContentType.Password,
                Language.Get("RepeatPassword"),
                Language.Get("EnterAndRepeatPassword"),
                Language.Get("RepeatPassword"),
                string.Empty);
        }
    }
}
