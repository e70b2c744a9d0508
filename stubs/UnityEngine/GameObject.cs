// Stand-in for Unity's UnityEngine.GameObject, written for this project's tests. It is not
// Unity's code: it keeps the component list, the active flags and the component look-ups that
// the plugin and the game stand-in use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly Transform m_Transform;

        // Components in the order they were added; the Transform is always first.
        internal readonly List<Component> m_Components = new List<Component>();

        private bool m_ActiveSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            if (components != null)
            {
                foreach (Type type in components)
                {
                    AddComponent(type);
                }
            }
        }

        // Used by Instantiate to build copies while they are still inactive.
        internal GameObject(string name, bool active)
        {
            this.name = name;
            m_ActiveSelf = active;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer { get; set; }

        public string tag { get; set; } = "Untagged";

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        // Active itself and all its parents active; never true once destroyed.
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed)
                {
                    return false;
                }
                Transform current = m_Transform;
                while (current != null)
                {
                    if (!current.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                    current = current.m_Parent;
                }
                return true;
            }
        }

        // Like activeInHierarchy, but the inactive prefab root does not count: used by the
        // component searches, which in Unity also work on prefab assets.
        internal bool ActiveForSearch
        {
            get
            {
                Transform current = m_Transform;
                while (current != null && !Engine.IsPrefabRootObject(current.m_GameObject))
                {
                    if (!current.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                    current = current.m_Parent;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed)
            {
                return;
            }
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            bool after = activeInHierarchy;
            Engine.ActiveStateChanged(this, before, after);
        }

        // Used by Instantiate, before any component can have woken.
        internal void SetActiveSelfRaw(bool value)
        {
            m_ActiveSelf = value;
        }

        // ---- Adding components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null)
            {
                throw new ArgumentNullException(nameof(componentType));
            }
            if (m_Destroyed)
            {
                Debug.LogError("AddComponent on a destroyed GameObject (" + componentType.Name + ").");
                return null;
            }
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType.FullName);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return m_Transform;
            }

            // Components listed with [RequireComponent] are added first when missing.
            foreach (object attribute in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent require = (RequireComponent)attribute;
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }

            Component component = AddComponentRaw(componentType);
            if (activeInHierarchy)
            {
                Engine.ActivateComponent(component);
            }
            return component;
        }

        // Creates and attaches the component without any lifecycle call. Field initializers of
        // the component run, as they do in Unity.
        internal Component AddComponentRaw(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            return component;
        }

        // ---- Getting components ----

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T typed && !component.m_Destroyed)
                {
                    return typed;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (type.IsInstanceOfType(component) && !component.m_Destroyed)
                {
                    return component;
                }
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component component in m_Components)
            {
                if (component is T typed && !component.m_Destroyed)
                {
                    result.Add(typed);
                }
            }
            return result.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> result = new List<Component>();
            foreach (Component component in m_Components)
            {
                if (type.IsInstanceOfType(component) && !component.m_Destroyed)
                {
                    result.Add(component);
                }
            }
            return result.ToArray();
        }

        // Self first, then the children depth-first; only active GameObjects unless asked.
        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject go in EnumerateHierarchy(includeInactive))
            {
                T found = go.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (GameObject go in EnumerateHierarchy(includeInactive))
            {
                Component found = go.GetComponent(type);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            foreach (GameObject go in EnumerateHierarchy(includeInactive))
            {
                result.AddRange(go.GetComponents<T>());
            }
            return result.ToArray();
        }

        // Self first, then each parent up to the root.
        public T GetComponentInParent<T>()
        {
            Transform current = m_Transform;
            while (current != null)
            {
                T found = current.m_GameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
                current = current.m_Parent;
            }
            return default(T);
        }

        public Component GetComponentInParent(Type type)
        {
            Transform current = m_Transform;
            while (current != null)
            {
                Component found = current.m_GameObject.GetComponent(type);
                if (found != null)
                {
                    return found;
                }
                current = current.m_Parent;
            }
            return null;
        }

        // Depth-first, parents before children. Inactive objects (and so their children) are
        // skipped unless includeInactive is set.
        internal IEnumerable<GameObject> EnumerateHierarchy(bool includeInactive)
        {
            if (!includeInactive && !ActiveForSearch)
            {
                yield break;
            }
            Stack<Transform> pending = new Stack<Transform>();
            pending.Push(m_Transform);
            while (pending.Count > 0)
            {
                Transform current = pending.Pop();
                if (current.m_Destroyed)
                {
                    continue;
                }
                GameObject go = current.m_GameObject;
                if (!includeInactive && !go.m_ActiveSelf)
                {
                    continue;
                }
                yield return go;
                for (int i = current.m_Children.Count - 1; i >= 0; i--)
                {
                    pending.Push(current.m_Children[i]);
                }
            }
        }
    }
}
