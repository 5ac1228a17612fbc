/*
 * Plays the click effect each time the Button on the same GameObject is clicked; without a Button
 * there, Awake throws.
 */
namespace HOB.UI.Components
{
    using SyroLio.Core;
    using UnityEngine;
    using UnityEngine.UI;

    public class ButtonSoundComponent : MonoBehaviour
    {
        private Button _button;
        // Use this for initialization
        void Awake()
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.Click);
        }
    }
}
