/*
 * At Start, writes the translation of one key into a TextMeshPro text on this GameObject, if there
 * is one, and into every assigned Text.
 */
namespace HOB.UI.Components
{
    using JetBrains.Annotations;
    using SyroLio.Core;
    using TMPro;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class LocalizedTextComponent : MonoBehaviour
    {
        [SerializeField]
        private Text[] _text;

        /// <summary>
        /// Key passed to Language.Get for every target.
        /// </summary>
        [SerializeField]
        private string _key = "Loading";

        private void Start()
        {
            var text = GetComponent<TextMeshProUGUI>();

            if (text != null)
            {
                text.text = Language.Get(_key);
            }

            for (var i = 0; i < _text.Length; i++)
            {
                _text[i].text = Language.Get(_key);
            }
        }
    }
}
