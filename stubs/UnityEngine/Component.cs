// Stand-in for Unity's Component, Behaviour and MonoBehaviour, written for this project. Engine
// makes the lifecycle calls (Awake, OnEnable, Start, FixedUpdate, ...) and runs Invoke on engine time.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        // Awake has run (or, for non-MonoBehaviours, the component has been live once).
        internal bool m_Awoken;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject != null ? m_GameObject.transform : null; }
        }

        internal override string GetObjectName()
        {
            return m_GameObject != null ? m_GameObject.name : base.GetObjectName();
        }

        internal override void SetObjectName(string value)
        {
            if (m_GameObject != null)
            {
                m_GameObject.name = value;
            }
            else
            {
                base.SetObjectName(value);
            }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return m_GameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        // OnEnable has been called and OnDisable has not been called since.
        internal bool m_EnabledCalled;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (m_GameObject != null && !m_Destroyed && m_Awoken && m_GameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        Engine.EnableBehaviour(this);
                    }
                    else
                    {
                        Engine.DisableBehaviour(this);
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;

        // Calls the named parameterless method (any access, anywhere in the class chain) once
        // engine time reaches now + time.
        public void Invoke(string methodName, float time)
        {
            Engine.ScheduleInvoke(this, methodName, time);
        }
    }
}
