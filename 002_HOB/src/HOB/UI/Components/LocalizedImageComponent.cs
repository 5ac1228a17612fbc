/*
 * Shows the English sprite when the current language is English and the other sprite for any other
 * language, choosing once at Start.
 */
namespace HOB.UI.Components
{
    using Domain;
    using JetBrains.Annotations;
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(Image))]
    public class LocalizedImageComponent : MonoBehaviour
    {
        [SerializeField]
        private Image _image;

        [SerializeField]
        [NotNull]
        private Sprite _englishSprite;

        [SerializeField]
        [NotNull]
        private Sprite _norvegianSprite;

        private void Start()
        {
            // Falls back to this GameObject's Image, which RequireComponent guarantees.
            if (_image == null)
            {
                _image = GetComponent<Image>();
            }

            _image.sprite = Language.CurrentLanguage() == LanguageCode.English ? _englishSprite : _norvegianSprite;
        }
    }
}
