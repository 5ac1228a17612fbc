/*
 * Unity component whose Awake and Start run nothing, so it adds no behaviour.
 */
using UnityEngine;
namespace AssemblyCSharp
{
    /// <summary>
    /// Damy code
    /// </summary>
    public class AnimateImagesComponent : MonoBehaviour
    {
        private void Awake()
        {

        }

        private void Start()
        {

        }

    }
}
