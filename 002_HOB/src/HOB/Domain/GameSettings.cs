/*
 * Serializable sound and vibration switches. IsLoggedIn checks the current AppModel's Person id,
 * so it follows whichever model AppController holds.
 */
namespace HOB.Domain
{
    using System;

    [Serializable]
    public sealed class GameSettings : SyroLio.Core.Observable
    {
        public bool SoundOn;
        public bool VibrationOn;

        public bool IsLoggedIn
        {
            get
            {
                return !string.IsNullOrEmpty(AppModel.CurrentModelInstance.Person.Id);
            }
        }

        public void SetSoundActive(bool isActive)
        {
            SoundOn = isActive;
        }


    }
}
