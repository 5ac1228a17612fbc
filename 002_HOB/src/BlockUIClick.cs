/*
 * On mouse release over this object's collider, checks whether the pointer is over UI.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BlockUIClick : MonoBehaviour
{
    void OnMouseUp()
    {
        if (!EventSystem.current.IsPointerOverGameObject())
            return;
    }
}
