/*
 * Holds the splash progress slider that the splash controller fills.
 */
using SyroLio.UI;
using UnityEngine;

namespace HOB.UI.Splash
{
	using UnityEngine.UI;

	public class SplashSceneView : MGComponent
	{
        [SerializeField] internal Slider ProgressBar;
	}
}
