/*
 * Helpers that create a child GameObject under a parent, either as a new object holding one
 * component or as a copy of a prefab, plus a check for destroyed objects. Each child is marked
 * DontDestroyOnLoad and named after the component type.
 */
using System;
using UnityEngine;

namespace SyroLio.Extentions {
    public static class GameObjectsExtentions {
        public static TChildObjectType AddChildComponent<TChildObjectType>(this GameObject parentGameObject)
            where TChildObjectType : Component {
            return (TChildObjectType)AddChildComponent(parentGameObject, typeof(TChildObjectType));
        }

        public static Component AddChildComponent(this GameObject parentGameObject, Type type) {
            GameObject newChild = new GameObject(type.Name);
            UnityEngine.Object.DontDestroyOnLoad(newChild);
            newChild.transform.parent = parentGameObject.transform;
            return newChild.AddComponent(type);
        }

        public static T AddChildComponent<T>(this GameObject parentGameObject, GameObject childPrefab) where T : MonoBehaviour {
            GameObject newChild = UnityEngine.Object.Instantiate(childPrefab) as GameObject;
            UnityEngine.Object.DontDestroyOnLoad(newChild);
            newChild.name = typeof(T).Name;
            newChild.transform.parent = parentGameObject.transform;
            // Returns null if the prefab has no T component; the instance still remains as a
            // child.
            return newChild.GetComponent<T>();
        }

        public static bool IsDestroyed(this GameObject gameObject) {
            // Unity overloads == so that a destroyed object equals null while its reference is
            // still non-null. That combination is what this reports, and a true null gives false.
            return gameObject == null && !object.ReferenceEquals(gameObject, null);
        }
    }
}
