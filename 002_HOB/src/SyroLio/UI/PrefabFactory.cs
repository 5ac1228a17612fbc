/*
 * Instantiates prefabs loaded from Resources, locating them by a path built from a type's
 * namespace and name, or by a path built from an enum key. The instance is renamed to the type or
 * key name. If no prefab exists at the path, a warning is logged and the loader returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SyroLio.Core;
using SyroLio.Utils;

namespace SyroLio.UI 
{
    /// <summary>
    /// Helper class to instantiate MonoBehaviour view in root game object.
    /// </summary>
    public static class PrefabFactory
    {
        /// <summary>
        /// Instantiates the view.
        /// </summary>
        /// <returns>The view.</returns>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static T CreateInstance<T>() where T : MonoBehaviour
        {
            return (T)CreateInstance(typeof(T));
        }
        /// <summary>
        /// Instantiates the view by type.
        /// </summary>
        /// <returns>The view.</returns>
        /// <param name="type">type of view game object</param>
        public static Component CreateInstance(Type type)
        {
            // For a namespace piece "Shop" and the type ShopView, PathByType gives "Shop/Shop".
            string path = PathByType(type);
            GameObject obj = InstatiatePrefab(path);

            if (null != obj)
                obj.name = type.Name;

            return null != obj ? obj.GetComponent(type) : null;
        }
        /// <summary>
        /// Instantiates the view by enum key
        /// </summary>
        /// <returns>GameObject prefab</returns>
        /// <param name="key">enum key of the prefab</param>
        public static GameObject CreateInstance(Enum key)
        {
            // Appends the key's name to the enum type's path. An enum Icons whose path is
            // "Shop/Icons" and the key Coin load "Shop/Icons/Coin".
            string path = PathByType(key.GetType())+"/" + key.ToString();
            GameObject obj = InstatiatePrefab(path);

            if (null != obj)
                obj.name = key.ToString ();

            return obj;
        }
        /// <summary>
        /// Instantiates the prefab.
        /// </summary>
        /// <returns>The prefab.</returns>
        public static T CreateInstance<T>(GameObject prefab) where T : Component
        {
            // Skips Resources. The component is taken from the instance's root object only.
            GameObject instance = GameObject.Instantiate(prefab) as GameObject;
            instance.name = typeof(T).Name;
            return instance.GetComponent<T>();
        }
        //-------------------------------------------------------------
        public static GameObject InstatiatePrefab(string path)
        {
            // Resources.Load returns null for a missing path. This method then logs and returns
            // null, which the callers check before renaming.
            var res = Resources.Load(path);
            if (null == res)
            {
                MonoLog.LogWarning(MonoLogChannel.Core, "Not found prefab by path " + path);
                return null;
            }
            return (GameObject)GameObject.Instantiate(res);
        }

        /// <summary>
        /// return Path by type. Works only for Views and Controllers.
        /// </summary>
        /// <returns>The by type.</returns>
        /// <param name="type">Type.</param>
        private static string PathByType(Type type)
        {
            // Keeps the last piece that StringUtil.Split returns for the separator "UI.".
            var temp = StringUtil.Split(type.Namespace, "UI.");
            var path = temp[temp.Length - 1];
            // Replace removes "Controller" wherever it occurs in the name, not only at the end.
            var typeShortName = "." + type.Name.Replace("Controller", string.Empty);

            if (typeShortName.EndsWith("View"))
                typeShortName = typeShortName.Remove(typeShortName.Length - "View".Length, "View".Length);

            // Removes a namespace segment equal to the short name before appending it, so it is
            // not doubled. "Shop.Main" with MainController becomes "Shop" and then "Shop.Main".
            path = path.Replace(typeShortName, string.Empty) + typeShortName;
            // "Shop.Main" becomes the Resources path "Shop/Main".
            path = path.Replace(".", "/");

            return path;
        }
    }
}
