/*
 * Drives the settings screen. On start it fills the toggles from saved preferences and the player
 * model, then attaches handlers. Audio and vibration toggles save to local preferences, and the
 * music and sound toggles also change live playback. The visibility toggles change the person
 * model and send it to the server. OnReleaseResources removes every subscription OnStart added.
 */
using SyroLio.Core;
using HOB.UI.MainMenu.States;
using HOB.UI.Components;
using HOB.Net;
using HOB.UI.Account;
using HOB.UI.Login;
using HOB.UI.Settings;

namespace HOB.UI.Settings.States
{
    public class SettingsState : StateCommand
    {
        public SettingsState()
        {
        }

        protected SettingsSceneController Controller
        {
            get;
            set;
        }

        protected SettingsSceneView View
        {
            get { return Controller.View; }
        }

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            // This must come first, because View reads through Controller.
            Controller = GetComponent<SettingsSceneController>();
            View.TopBar.SetButton(TopBarSide.Left, (int) TopBarButton.Back, View.TopBar.SpriteBack, Back);


            // Initial values are set before any handler is attached, so this state's handlers
            // don't run for them.
            View.VibrationSlider.Set(MonoSingleton<PrefsManager>.Instance.IsVibrationEnabled);
            View.SoundSlider.Set(MonoSingleton<PrefsManager>.Instance.IsSoundEnabled);
            View.MusicSlider.Set(MonoSingleton<PrefsManager>.Instance.IsMusicEnabled);

            View.ShowProfileNameSlider.Set(AppModel.CurrentModelInstance.Person.IsShowName);
            View.ShowProfilePictureSlider.Set(AppModel.CurrentModelInstance.Person.IsShowImage);

            View.ShowProfileNameSlider.OnChange += OnShowProfileNameChange;
            View.ShowProfilePictureSlider.OnChange += OnShowProfilePictureChange;
            

            View.VibrationSlider.OnChange += OnVibrationChange;
            View.SoundSlider.OnChange += OnSoundChange;
            View.MusicSlider.OnChange += OnMusicChange;

			View.ConfigureAccount.ChangeAccountSettings.onClick.AddListener(Profile);
			View.ConfigureAccount.SetUp ();
            View.SignOutButton.onClick.AddListener(SignOut);

			View.ChangeLanguage.ChangeLanguage += OnLanguageChange;
        }

        private void OnLanguageChange()
        {
			// Reloads this same scene and passes the stored SettingsGoTo on as its start argument,
			// so Back still returns to the original caller.
			Controller.LoadScene<SettingsSceneController> (Controller.SettingsGoTo);
        }


        private void OnShowProfileNameChange(bool toggle)
        {
            AppModel.CurrentModelInstance.Person.IsShowName = toggle;
            // The model is changed first, so the message carries the new flag. The whole person is
            // sent, not just the changed field.
            MonoSingleton<HobApp>.Instance.UpdatePerson(new Net.Messages.Person.UpdatePersonMessage() {Person = AppModel.CurrentModelInstance.Person});
        }

        private void OnShowProfilePictureChange(bool toggle)
        {
            AppModel.CurrentModelInstance.Person.IsShowImage = toggle;
            MonoSingleton<HobApp>.Instance.UpdatePerson(new Net.Messages.Person.UpdatePersonMessage() {Person = AppModel.CurrentModelInstance.Person});
        }

        private void OnMusicChange(bool toggle)
        {
            // Pauses or resumes playback right away, then saves the choice.
            if (toggle == false)
                MonoSingleton<SoundManager>.Instance.PauseMusic();
            else
                MonoSingleton<SoundManager>.Instance.ContinueMusic(true);

            MonoSingleton<PrefsManager>.Instance.IsMusicEnabled = toggle;
        }

        private void OnSoundChange(bool toggle)
        {
            // Switches sound effects live and also saves the preference.
            MonoSingleton<SoundManager>.Instance.IsSoundEffectEnabled = toggle;
            MonoSingleton<PrefsManager>.Instance.IsSoundEnabled = toggle;
        }

        private void OnVibrationChange(bool toggle)
        {
            MonoSingleton<PrefsManager>.Instance.IsVibrationEnabled = toggle;
        }

        private void Back()
        {
            Controller.OnBack();
        }

        private void Profile()
        {
            Controller.LoadScene<AccountSceneController>();
        }

        private void SignOut()
        {
            // Disconnects the network peer, clears the logged-in model, then opens the login
            // scene.
            MonoSingleton<HobApp>.Instance.Peer.Disconnect();
            AppModel.CurrentModelInstance.LogOut();
            Controller.LoadScene<LoginSceneController>();
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            View.ChangeLanguage.ChangeLanguage -= OnLanguageChange;
            // This also drops the Back handler registered through SetButton.
            View.TopBar.RemoveAllListeners();
            View.VibrationSlider.OnChange -= OnVibrationChange;
            View.SoundSlider.OnChange -= OnSoundChange;
            View.MusicSlider.OnChange -= OnMusicChange;
            View.ShowProfileNameSlider.OnChange -= OnShowProfileNameChange;
            View.ShowProfilePictureSlider.OnChange -= OnShowProfilePictureChange;
			View.ConfigureAccount.ChangeAccountSettings.onClick.RemoveListener(Profile);
            View.SignOutButton.onClick.RemoveListener(SignOut);
        }
    }
}
