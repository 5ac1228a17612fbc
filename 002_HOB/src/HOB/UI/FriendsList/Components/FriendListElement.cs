/*
 * One friend row that shows the avatar, name and an action label, and raises Challenge with its
 * friend when its button is clicked.
 */
namespace HOB.UI.FriendsList.Components
{
    using System;
    using System.IO;
    using Domain;
    using System.Linq;
    using SyroLio.Core;
    using SyroLio.Net.PictureLoader;
    using SyroLio.UI;
    using UnityEngine;
    using UnityEngine.UI;
    using Utills;

    public class FriendListElement : MGComponentWithModel<Friend>
    {

        [SerializeField] private RemotePictureComponent _profileImage;
        [SerializeField] private Text _name;

        [SerializeField] private GameObject _toggle;

        [SerializeField] private Button _challange;
        [SerializeField] private Text _label;

        public event Action<Friend> Challenge;

        protected override void OnStart()
        {
            base.OnStart();
            _challange.onClick.AddListener(OnChallenge);
        }

        void OnChallenge()
        {
            Challenge.SafeInvoke(Model);
        }

        protected override void OnModelChanged(Friend model)
        {
            // A null model leaves the row showing its previous friend.
            if (model != null)
            {
                // The cache key is the avatar URL with every character that is invalid in file
                // names removed, so "a/b" becomes "ab". Avatar and its URL must be non-null.
                string pictureName = Path.GetInvalidFileNameChars().Aggregate(model.Avatar.PictureUrl,
                    (current, c) => current.Replace(c.ToString(), string.Empty));
                // A texture already in the picture loader's cache is shown at once; if it is not
                // cached, or no loader instance exists, the picture is loaded from the URL at the
                // avatar size.
                if (MonoSingleton<PictureLoaderController>.Instance != null &&
                    MonoSingleton<PictureLoaderController>.Instance.Textures.ContainsKey(pictureName))
                {
                    _profileImage.Image.texture =
                        MonoSingleton<PictureLoaderController>.Instance.Textures[pictureName];
                }
                else
                {
                    _profileImage.LoadPicture(model.Avatar.PictureUrl, AvatarInfo.PictureSize);
                }

                _name.text = model.UserName;
                _toggle.SetActive(false);
                // Friends already in the game get the challenge label and others get the invite
                // label; the same button raises Challenge in both cases.
                if (model.IsAlreadyInGame)
                { 
                    _label.text = LocalizationUtils.Challenge; 
                }
                else
                {
                    _label.text = LocalizationUtils.InviteFriend;
                }
            }
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _challange.onClick.RemoveListener(OnChallenge);
        }

        public void DisableButton()
        {
            _challange.interactable = false;
        }

        public void EnableButton()
        {
            _challange.interactable = true;
        }
    }
}
