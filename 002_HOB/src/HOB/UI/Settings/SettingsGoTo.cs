/*
 * Where the settings screen leads: the main menu or the account.
 */
namespace HOB.UI.Settings
{
    public enum SettingsGoTo
    {
        MainMenu,
        Account
    }
}
