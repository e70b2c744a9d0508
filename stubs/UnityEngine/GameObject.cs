// Stand-in for Unity's GameObject, written for this project: the component list, the active flags
// and the component look-ups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly Transform m_Transform;

        // Components in the order they were added; the Transform is always first.
        internal readonly List<Component> m_Components = new List<Component>();

        internal bool m_ActiveSelf = true;

        public GameObject() : this("New Game Object", true)
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type type in components ?? Type.EmptyTypes)
            {
                AddComponent(type);
            }
        }

        // Instantiate builds copies inactive.
        internal GameObject(string name, bool active)
        {
            this.name = name;
            m_ActiveSelf = active;
            m_Transform = new Transform { m_GameObject = this };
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

        /// <summary>
        /// Any int is kept in this stub, while Unity accepts only layers 0 to 31 and logs an error
        /// for others.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        // Active itself and all its parents; never once destroyed.
        public bool activeInHierarchy
        {
            get { return !m_Destroyed && ActiveUpTo(null); }
        }

        // Like activeInHierarchy without counting the inactive prefab root: component searches,
        // as in Unity, also work on prefabs.
        private bool ActiveUpTo(GameObject stop)
        {
            for (Transform current = m_Transform; current != null && !ReferenceEquals(current.m_GameObject, stop); current = current.m_Parent)
            {
                if (!current.m_GameObject.m_ActiveSelf)
                {
                    return false;
                }
            }
            return true;
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf != value && !m_Destroyed)
            {
                bool before = activeInHierarchy;
                m_ActiveSelf = value;
                Engine.ActiveStateChanged(this, before, activeInHierarchy);
            }
        }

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
            Component component = AddComponentRaw(componentType);
            if (activeInHierarchy)
            {
                Engine.ActivateComponent(component);
            }
            return component;
        }

        // Creates and attaches the component (field initializers run) without lifecycle calls.
        internal Component AddComponentRaw(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            return component;
        }

        /// <summary>
        /// A T that is neither a Component nor an interface gives default here, while Unity throws
        /// an ArgumentException.
        /// </summary>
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
            return m_Components.Find(c => type.IsInstanceOfType(c) && !c.m_Destroyed);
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

        // Self first, then the children depth-first; active GameObjects only, unless asked.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            if (!includeInactive && !ActiveUpTo(Engine.s_PrefabRoot))
            {
                return result.ToArray();
            }
            Stack<Transform> pending = new Stack<Transform>();
            pending.Push(m_Transform);
            while (pending.Count > 0)
            {
                Transform current = pending.Pop();
                if (current.m_Destroyed || !(includeInactive || current.m_GameObject.m_ActiveSelf))
                {
                    continue;
                }
                result.AddRange(current.m_GameObject.GetComponents<T>());
                for (int i = current.m_Children.Count - 1; i >= 0; i--)
                {
                    pending.Push(current.m_Children[i]);
                }
            }
            return result.ToArray();
        }
    }
}
