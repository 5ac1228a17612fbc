/*
 * Top bar with a title and two rows of icon buttons that scenes set up at run time. SetButton
 * shows one button and attaches a callback, and Reset hides all buttons and clears their
 * listeners. Disabling the bar also clears the listeners but leaves buttons visible, so a scene
 * must call SetButton again after the bar is re-enabled.
 */
namespace HOB.UI.Components
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class TopBarComponent : MonoBehaviour
    {
        #region UI Elements

        [Header("UI Elements")]
        [SerializeField] private Text _txtTitle;

        [SerializeField] private Button[] _buttonsLeft;
        [SerializeField] private Button[] _buttonsRight;

        #endregion UI Elements

        #region Standard Sprites

        [Header("Standard Sprites")]
        [SerializeField] private Sprite _sprBack;
        [SerializeField] private Sprite _sprOk;
        [SerializeField] private Sprite _sprSettings;
        #endregion

        #region Accessors
        public Sprite SpriteBack { get { return _sprBack; } }
        public Sprite SpriteOK { get { return _sprOk; } }
        public Sprite SpriteSettings { get { return _sprSettings; } }
        #endregion

        // Use this for initialization
        private void Start()
        {
            Init(_txtTitle.text);
        }

        private void Init(string titleText)
        {
        }

        public void Reset(string titleText)
        {
            Init(titleText);
            RemoveAllListeners();
            foreach (var b in _buttonsLeft)
                b.gameObject.SetActive(false);
            foreach (var b in _buttonsRight)
                b.gameObject.SetActive(false);
        }

        public void SetButton(TopBarSide side, int idx, Sprite icon, Action callback)
        {
            // idx must be within the chosen side's array or indexing throws; any side other than
            // Left uses the right row.
            var button = side == TopBarSide.Left ? _buttonsLeft[idx] : _buttonsRight[idx];
            button.gameObject.SetActive(true);
            button.image.sprite = icon;
            // Listeners accumulate: calling SetButton twice on the same slot without Reset makes
            // one click run both callbacks.
            button.onClick.AddListener(() => { callback.Invoke(); });
        }

        public void RemoveAllListeners()
        {
            foreach (var b in _buttonsLeft)
                if (b) b.onClick.RemoveAllListeners();
            foreach (var b in _buttonsRight)
                if (b) b.onClick.RemoveAllListeners();
        }

        void OnDisable()
        {
            RemoveAllListeners();
        }
    };
}
