/*
 * Holds the settings screen's widget references, which SettingsState reads and subscribes to: the
 * top bar, five on/off toggles, the account-settings link, the sign-out button and the language
 * switcher.
 */
using SyroLio.UI;
using HOB.UI.Account.Components;
using HOB.UI.Components;
using Sources.HOB.UI.Components;
using HOB.UI.Settings.Components;
using UnityEngine.UI;
using HOB.UI.MainMenu.Components;

namespace HOB.UI.Settings
{
    public class SettingsSceneView : MGComponent
    {
        public ConfigureAccountComponent ConfigureAccount;

        public TopBarComponent TopBar;
        public CustomToggleComponent VibrationSlider;
        public CustomToggleComponent SoundSlider;
        public CustomToggleComponent MusicSlider;
        public CustomToggleComponent ShowProfilePictureSlider;
        public CustomToggleComponent ShowProfileNameSlider;
        public Button SignOutButton;
        public ChangeLanguageComponent ChangeLanguage;
    }
}
