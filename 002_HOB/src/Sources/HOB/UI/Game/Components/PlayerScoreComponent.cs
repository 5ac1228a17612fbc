/*
 * A player frame with a name, an avatar and an optional score. The name and avatar, with the
 * avatar loaded at size 100, are set only on the first SetUp call. Later calls update only the
 * score text, and only when one is assigned.
 */
namespace Sources.HOB.UI.Game.Components
{
    using SyroLio.Net.PictureLoader;
    using SyroLio.UI;
    using UnityEngine.UI;
    using UnityEngine;

    public class PlayerScoreComponent : MGComponent
    {
        [SerializeField]
        private Text _name;

        [SerializeField]
        private RemotePictureComponent _avatar;

        [SerializeField]
        private Text _score;
        
        [SerializeField]
        public Image _langFlag;

        private bool _isSetUpName;

        public void SetUp(int score, string name, string pathToImage)
        {
            if (!this._isSetUpName)
            {
                this._avatar.LoadPicture(pathToImage, 100);
                this._name.text = name;
            }

            if (this._score != null )
            {
                this._score.text = score.ToString();
            }

            this._isSetUpName = true;
        }
    }
}
