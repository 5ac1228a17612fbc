/*
 * Holds the three login-choice buttons; LoginStartState wires their clicks and switches whether
 * they are interactable.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace HOB.UI.Login.Components
{
    public class LoginButtonsComponent : MGComponent
    {
        [SerializeField] internal Button facebookButton;
        [SerializeField] internal Button googleButton;
        [SerializeField] internal Button emailButton;
    }
}
