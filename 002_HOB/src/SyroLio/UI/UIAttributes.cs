/*
 * UISceneName binds a scene controller to the scene it is loaded with; Singletone marks a pop-up
 * of which only one may be open.
 */
using System;

namespace SyroLio.UI
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class UISceneNameAttribute : Attribute
    {
        public UISceneNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public bool IsAdditive { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SingletoneAttribute : Attribute
    {
    }
}
