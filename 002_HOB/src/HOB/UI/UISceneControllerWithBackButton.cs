/*
 * Scene controller base that calls OnBackClick when Escape, also Android's back button, is
 * pressed.
 */
using SyroLio.UI;
using UnityEngine;

namespace HOB.UI
{
    public class UISceneControllerWithBackButton : UISceneController
    {
        protected override void Update()
        {
            base.Update();
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnBackClick();
            }
        }

        /// <summary>
        /// Does nothing unless a subclass overrides it.
        /// </summary>
        public virtual void OnBackClick()
        {
        }
    }
}
