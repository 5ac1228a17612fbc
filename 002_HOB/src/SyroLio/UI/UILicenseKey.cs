/*
 * A component that holds one Key string set in the Inspector, plus MGComponent's play-mode
 * behaviour.
 */
using UnityEngine;

namespace SyroLio.UI
{
    public sealed class UILicenseKey : MGComponent
    {
        [SerializeField]
        public string Key;

        public UILicenseKey()
        {
            
        }
    }
}
