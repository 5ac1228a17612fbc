/*
 * Holds the account screen's change-password form and top bar for the controller.
 */
namespace HOB.UI.Account
{
    using Components;
    using global::HOB.UI.Components;
	using SyroLio.UI;

    public class AccountSceneView : MGComponent
	{
        public ChangePasswordComponent ChangePassword;

        public TopBarComponent TopBar;
    }
}
