/*
 * Maps the email-login stage to the strategy that configures the account panel for that stage.
 */
using HOB.UI.Login.Strategies;
using HOB.UI.Login.Strategies.Interfaces;

namespace HOB.UI.Login.Factories
{
    public static class LoginStrategyFactory
    {
        public static ILoginStrategyInterface SelectStrategy(EmailLoginState type)
        {
            switch (type)
            {
                case EmailLoginState.NewPassword:
                    return new CreatePasswordStrategy();
                case EmailLoginState.EnterPassword:
                    return new EnterPasswordStrategy();
                case EmailLoginState.PasswordError:
                    return new ShowPasswordErrorStrategy();
            }

            // Any other value, including Email and Back, falls through to here. For example,
            // EnterPassword yields EnterPasswordStrategy and Email yields EnterEmailStrategy.
            return new EnterEmailStrategy();
        }
    }
}
