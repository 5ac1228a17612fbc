/*
 * Sets alpha on every Graphic of a GameObject and its active children, keeping each colour's RGB;
 * inactive children are skipped, since includeInactive is left false.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyroLio.Utils
{
    public static class GameObjectUtils
    {
        public static void SetAlpha(GameObject go, float alpha)
        {
            foreach (var graphic in go.GetComponentsInChildren<Graphic>())
            {
                var color = graphic.color;
                color.a = alpha;
                graphic.color = color;
            }
        }
    }
}
