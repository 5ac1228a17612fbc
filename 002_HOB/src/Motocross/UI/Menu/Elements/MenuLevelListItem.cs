/*
 * Declares one level tile bound to a LevelInfo model. It holds serialized references to the title,
 * description, lock, level button, challenge lock and "new" label, and exposes a LevelClicked
 * event that carries the tile's LevelInfo to listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI;
using Motocross.Domain;
using TMPro;

namespace Motocross.UI.Menu.Elements
{
    [ActivationWithModel]
    public class MenuLevelListItem : MGComponentWithModel<LevelInfo>
    {
        public event Action<LevelInfo> LevelClicked;

        #region Inspector props

        [SerializeField]
        private Text _txtTittle;

        [SerializeField]
        private Text _txtDescription;

        [SerializeField]
        private GameObject _lockObj;

        [SerializeField]
        private Button _btnLevel;

        [SerializeField]
        private GameObject _goPlayedInChallengeLock;
        
        [SerializeField]
        private Image _imgLabelNew;

        #endregion Inspector props

        /// <summary>
        /// For example, 2 and "Jump" give "2. Jump" followed by a line break.
        /// </summary>
        private const string kTextDescriptionFormat = "{0}. {1}\n";
        /// <summary>
        /// For example, 3 gives "Level 3".
        /// </summary>
        private const string kTextLevelTittleFormat = "Level {0}";

        public bool IsPlayedInChallenge
        {
            set
            {
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
        }

        protected override void OnModelChanged(LevelInfo model)
        {

        }

        private void OnBtnLevelClick()
        {

        }
    }
}
