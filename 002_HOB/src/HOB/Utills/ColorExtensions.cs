/*
 * Makes an Image's alpha bounce between two levels without end, using a coroutine started on the
 * image itself, so the effect stops only when that component stops running coroutines. The
 * GameObject overload needs an Image component on that object. A helper also joins a profile's
 * high score, current unbeaten run and highest unbeaten run into one comma-separated string.
 */
using System.Collections;
using HOB.Domain;
using UnityEngine;
using UnityEngine.UI;

namespace HOB.Utills
{
	public static class ColorExtensions
	{	
		public static void PingPongColor(this GameObject go, float from, float to, float speed)
        {
            var image = go.GetComponent<Image>();
            image.StartCoroutine(Blink(image, from, to, speed));
        }

        public static void PingPongColor(this Image image, float from, float to, float speed)
        {            
            image.StartCoroutine(Blink(image, from, to, speed));
        }

		public static string Test(this PersonProfile profile)
		{
			// For a high score of 120 and runs of 3 and 5, this gives "120,3,5".
			return $"{profile.HightScore},{profile.CurrentUnbeatenRunCount},{profile.HighestUnbeatenRunCount}";
		}

        public static IEnumerator Blink(Image image, float from, float to, float speed)
        {
            // Starts by raising alpha, whatever its current value.
            bool _moveToHight = true;
            while (true)
            {
                if (_moveToHight)
                {
                    // The step below is still applied in the frame where the direction flips, so
                    // alpha ends up about one step past the bound, for example 1.03 with to = 1,
                    // speed 2 and 60 fps.
                    if (image.color.a > to)
                    {
                        _moveToHight = false;
                    }
                    Color color = image.color;
                    // Alpha changes by speed units per second, so it does not depend on frame
                    // rate.
                    color.a += Time.deltaTime * speed;
                    image.color = color;
                }
                else
                {
                    if (image.color.a < from)
                    {
                        _moveToHight = true;
                    }
                    Color color = image.color;
                    color.a -= Time.deltaTime * speed;
                    image.color = color;
                }
                yield return new WaitForEndOfFrame();
            }
        }
	}
}
