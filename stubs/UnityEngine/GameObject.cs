// Stand-in for the Unity engine: a GameObject holds components (always a Transform) and can be switched on and off.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        bool active_self = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public bool activeSelf
        {
            get { return active_self; }
        }

        /// <summary>
        /// In this stub SetActive only stores a flag. In Unity it also calls OnEnable or OnDisable
        /// on the object's scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            active_self = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            if (typeof(Transform).IsAssignableFrom(typeof(T)) && GetComponent<Transform>() is T same_transform) { return same_transform; }
            T component = new T();
            attach(component);
            return component;
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                throw new ArgumentException("AddComponent: " + componentType + " is not a component type");
            }
            if (typeof(Transform).IsAssignableFrom(componentType) && componentType.IsInstanceOfType(GetComponent<Transform>()))
            {
                return GetComponent<Transform>();
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            attach(component);
            return component;
        }

        public T GetComponent<T>()
        {
            for (int i = 0; i < components.Count; i++)
            {
                if (components[i] is T found) { return found; }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            for (int i = 0; i < components.Count; i++)
            {
                if (type.IsInstanceOfType(components[i])) { return components[i]; }
            }
            return null;
        }

        // as in Unity: an object has one Transform (a RectTransform replaces the plain one), and UI graphics bring a RectTransform
        void attach(Component component)
        {
            component.gameObject = this;
            Transform old_transform = component is Transform ? GetComponent<Transform>() : null;
            if (old_transform != null)
            {
                ((Transform)component).localScale = old_transform.localScale;
                components[components.IndexOf(old_transform)] = component;
            }
            else
            {
                components.Add(component);
            }
            if (component.needs_rect_transform && GetComponent<RectTransform>() == null)
            {
                AddComponent<RectTransform>();
            }
        }
    }
}
