/*
 * Fills the profile screen from a Person and its PersonProfile. The name field and photo come from
 * the person, and each stat label is a localized prefix joined directly to the stat value.
 */
using HOB.Domain;
using HOB.UI.Components;
using UnityEngine.UI;
using SyroLio.UI;
using HOB.UI.Login.Components;
using HOB.Utills;
using SyroLio.Core;
using SyroLio.Net.PictureLoader;
using UnityEngine;

namespace HOB.UI.Profile
{
    public class ProfileSceneView : MGComponent
    { 
        public RemotePictureComponent ProfilePhoto;
        public TopBarComponent TopBar;
        public CustomEditTextComponent Name;

        public Text GamesPlayed;
        public Text GamesWon;
        public Text FastestRightResponse;
        public Text AverageRightResponseTime;
        public Text HightScore;
        public Text HighestUnbeatenRun;

        public void SetUp(Person model, PersonProfile profile)
        {
            Name.SetUp(InputField.ContentType.Name, string.Empty, string.Empty, string.Empty, model.Name);

            // A null URL skips loading and leaves the photo as it was.
            if (model.PictureUrl != null)
            {
                ProfilePhoto.LoadPicture(model.PictureUrl, AvatarInfo.PictureSize);
            }

            GamesPlayed.text = LocalizationUtils.GamesPlayed + profile.GamesPlayed;
            GamesWon.text = LocalizationUtils.GamesWon + profile.GamesWon;
            HightScore.text = LocalizationUtils.HighestScore + profile.HightScore;
            HighestUnbeatenRun.text = LocalizationUtils.HighestUnbeatenRun + profile.HighestUnbeatenRunCount;
            // ToUpper applies to the prefix and the value together; for example, a prefix
            // "Fastest: " with the value 2 becomes "FASTEST: 2".
            FastestRightResponse.text = (LocalizationUtils.FastestResponse + profile.FastestRightResponse).ToUpper();
            AverageRightResponseTime.text = (LocalizationUtils.AverageResponse + profile.AverageRightResponseTime).ToUpper();
        }
    }
}
