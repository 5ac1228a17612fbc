/*
 * Runs scale animations as coroutines on a single Tweener object. The object is created on first
 * use and survives scene loads, so an animation outlives the scene that started it. ScaleTo starts
 * the routine, which eases each axis toward the target and, depending on the loop type, stops,
 * returns once to the starting scale, or swings between the two forever.
 */
using System;
using System.Collections;
using UnityEngine;

namespace HOB.Utills
{
	public class Tweener : MonoBehaviour
	{

	    private void Awake()
	    {
	        DontDestroyOnLoad(gameObject);
	    }
	}

	public static class Tween
	{
	    private static Tweener _tweener;

		public static Tweener Tweener
		{
			get
			{
				// Unity's null test is also true once the object has been destroyed, so a new host
				// is created in that case.
				if (_tweener == null)
				{
					_tweener = new GameObject("Tweener").AddComponent<Tweener>();
				}

				return _tweener;
			}
 		}

		public static void ScaleTo(this Transform go, Vector3 to, float smoothTime, AnimationLoopType loopType = AnimationLoopType.None, Action callback = null)
		{
            Debug.Log("tween");
		    Tweener.StartCoroutine(ScaleToRoutine(go, to, smoothTime, loopType, callback));
		}
        
		public static IEnumerator ScaleToRoutine(Transform transform, Vector3 to, float smoothTime, AnimationLoopType loopType, Action callback)
		{
            Debug.Log("scale");
            var scaleBack = transform.localScale;
			var scaleTo = to;
			var duration = smoothTime;

		    while (true)
		    {
		        Vector3 scale = transform.localScale;
                // Velocity is reset to zero before each axis, so no motion carries over between
                // frames or axes, and each frame simply moves a share of the remaining gap.
                float velocity = 0;
                scale.x = Mathf.SmoothDamp(scale.x, to.x, ref velocity, smoothTime);
                velocity = 0;
                scale.y = Mathf.SmoothDamp(scale.y, to.y, ref velocity, smoothTime);
                velocity = 0;
                scale.z = Mathf.SmoothDamp(scale.z, to.z, ref velocity, smoothTime);

                transform.localScale = scale;

                if (StopScale(scale, to))
		        {
		            // Once: the first arrival swaps the target to the starting scale, and the
		            // second arrival runs the callback and ends.
		            if (loopType == AnimationLoopType.Once && to != scaleBack)
		            {
		                to = scaleBack;
		            }
                    else if (loopType == AnimationLoopType.Once && to == scaleBack)
                    {
                        callback.SafeInvoke();
                        break;
                    }
                    else if (loopType == AnimationLoopType.None)
                    {
                        callback.SafeInvoke();
                        break;
                    }
                    else if (loopType == AnimationLoopType.Loop)
                    {
                        // Loop: the target flips on each arrival, and the callback runs only when
                        // the new target's x is positive.
                        to = to == scaleBack ? scaleTo : scaleBack;
                        // Each swing eases over the full smoothing time again.
                        smoothTime = duration;
                        if (to.x > 0)
                        {
                            callback.SafeInvoke();
                        }
                    }
                }
		        // smoothTime shrinks by each frame's time, so the easing gets quicker the longer
		        // a swing runs.
		        smoothTime -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
		}

        private static Vector3 Revert(Vector3 vector)
        {
            return new Vector3(-vector.x, -vector.y, -vector.z);
        }
        
        /// <summary>
        /// Counts as arrived only when every axis is within 0.001 of the target.
        /// </summary>
        private static bool StopScale(Vector3 from, Vector3 to)
        {
            float smooth = 0.001f;
            if (Math.Abs(from.x - to.x) > smooth || Math.Abs(from.y - to.y) > smooth || Math.Abs(from.z - to.z) > smooth)
            {
                return false;
            }
            return true;
        }
    }
}
