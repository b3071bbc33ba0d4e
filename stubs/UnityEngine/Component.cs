// Stand-in for the Unity engine: a Component sits on one GameObject and reaches its siblings through it.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        internal virtual bool needs_rect_transform
        {
            get { return false; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }
    }
}
