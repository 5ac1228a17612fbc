/*
 * Caps each value text's maximum font size at the size that best fit chose for its key text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace HOB.UI.Components
{
    public class ConsistantTextSize : MonoBehaviour
    {
        public Dictionary<Text, Text> m_TextList = new Dictionary<Text, Text>();
        [SerializeField] int m_Size = 115;

        void Start()
        {

        }

        public void SetSizes()
        {
            foreach (Text textElement in m_TextList.Keys)
            {
                // The cap is raised to 1000 so best fit on each key text can grow as far as its
                // box allows. Reading the sizes waits until the end of the frame.
                textElement.resizeTextMaxSize = 1000;
            }
            StartCoroutine(WaitFrame());
        }

        public IEnumerator WaitFrame()
        {
            yield return new WaitForEndOfFrame();
            ApplySizes();
        }

        public void ApplySizes()
        {
            // The best-fit size is in scaled pixels, so it is divided by the Canvas scale factor:
            // 60 at factor 2 gives a cap of 30. Needs a Canvas on this GameObject.
            float scale = 1.0f / this.GetComponent<Canvas>().scaleFactor;
            foreach (var pair in m_TextList)
            {
                pair.Value.resizeTextMaxSize = (int)(pair.Key.cachedTextGenerator.fontSizeUsedForBestFit * scale);
            }
        }
    }
}
