/*
 * Account panel for settings: SetUp writes the current person's name into every nickname text and
 * loads the profile picture only for accounts flagged IsFacebookUser. Other accounts keep whatever
 * image the component already holds.
 */
using UnityEngine;
using SyroLio.UI;
using SyroLio.Net.PictureLoader;
using UnityEngine.UI;

namespace HOB.UI.Settings.Components
{
    public class ConfigureAccountComponent : MGComponent
    {
        [SerializeField]
        private RemotePictureComponent _profileImage;

        [SerializeField]
        private Text[] _nickName;

        public Button ChangeAccountSettings;

        public void SetUp()
        {
            var person = AppModel.CurrentModelInstance.Person;
            for (int i = 0; i < _nickName.Length; i++)
            {
                _nickName[i].text = person.Name;
            }
            if (AppModel.CurrentModelInstance.IsFacebookUser)
            {
                _profileImage.LoadPicture(person.PictureUrl, Domain.AvatarInfo.PictureSize);
            }
        }
    }
}
