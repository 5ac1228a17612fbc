/*
 * Base for pop-ups that close either when clicked or through an optional close button. Hide
 * deactivates the object only if a hide flag is set, but it raises ClosePopUp in every case. A
 * subclass can override InteractabelButton so that SetUpInteractable enables or disables that
 * button. The default is null, which makes SetUpInteractable do nothing.
 */
using System;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace HOB.UI.MainMenu.Components
{
    public abstract class PopUpComponent : MGComponent, IPointerClickHandler
    {
        [SerializeField]
        protected bool _isHideByClick = true;
        [SerializeField]
        protected bool _isHideByCloseButton = true;
        [SerializeField]
        private Button _closeButton;

        public event Action ClosePopUp;

        public virtual Button InteractabelButton
        {
            get { return null; }
        }

        public bool IsHideByClick
        {
            get { return _isHideByClick; }
            set { _isHideByClick = value; }
        }

        public bool IsHideByCloseButton
        {
            get { return _isHideByCloseButton; }
            set { _isHideByCloseButton = value; }
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_closeButton != null)
            {
                // The close button calls Hide no matter how the flags are set; Hide itself checks
                // them.
                _closeButton.onClick.AddListener(Hide);
            }
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            // With both flags false the pop-up stays visible, but ClosePopUp still fires.
            if (_isHideByCloseButton || _isHideByClick)
            {
                gameObject.SetActive(false);
            }

            ClosePopUp.SafeInvoke();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Called through IPointerClickHandler when the pop-up itself is clicked; it hides only
            // when _isHideByClick is set.
            if (_isHideByClick)
            {
                Hide();
            }
        }

        public virtual void SetUpInteractable(bool interactable = true)
        {
            if (InteractabelButton != null)
            {
                InteractabelButton.interactable = interactable;
            }
        }
    }
}
