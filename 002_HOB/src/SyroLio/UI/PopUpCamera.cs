/*
 * An empty MGComponent subclass, whose only behaviour is what MGComponent provides.
 */
using UnityEngine;

namespace SyroLio.UI
{
    public sealed class PopUpCamera : MGComponent
    {       

    }
}
