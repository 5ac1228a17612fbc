/*
 * Carries the email and password that the password states pass with an account login command.
 */
namespace HOB.UI.Login.Models
{
    public class AccountModel
    {
        public string email;
        public string password;

        public AccountModel(string email, string password)
        {
            this.email = email;
            this.password = password;
        }
    }
}
