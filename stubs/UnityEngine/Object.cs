// Stand-in for Unity's Object, HideFlags, ScriptableObject and SerializeField, written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        DontSave = 52,
        HideAndDontSave = 61
    }

    // Marks a non-public field that Instantiate copies.
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class Object
    {
        private static int s_NextInstanceId = 1;

        private string m_Name = "";
        private int m_InstanceId;

        // Destroyed objects compare equal to null; m_Destroying makes a second Destroy a no-op.
        internal bool m_Destroyed;
        internal bool m_Destroying;
        internal LinkedListNode<Object> m_RegistryNode;

        public Object()
        {
            m_InstanceId = System.Threading.Interlocked.Increment(ref s_NextInstanceId);
            Engine.Register(this);
        }

        public string name
        {
            get { return GetObjectName(); }
            set { SetObjectName(value); }
        }

        public HideFlags hideFlags { get; set; }

        // Components take their name from their GameObject.
        internal virtual string GetObjectName()
        {
            return m_Name;
        }

        internal virtual void SetObjectName(string value)
        {
            m_Name = value ?? "";
        }

        public override string ToString()
        {
            return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return CompareBaseObjects(this, other as Object);
        }

        // A destroyed object counts as null, so "obj == null" and "if (obj)" behave as in Unity.
        private static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            if (ReferenceEquals(rhs, null))
            {
                return ReferenceEquals(lhs, null) || lhs.m_Destroyed;
            }
            if (ReferenceEquals(lhs, null))
            {
                return rhs.m_Destroyed;
            }
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && !exists.m_Destroyed;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, position, rotation);
        }

        // Copy for anything that is not a GameObject or Component: memberwise, as a new live object.
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_Destroyed = false;
            copy.m_Destroying = false;
            copy.hideFlags = HideFlags.None;
            copy.m_InstanceId = System.Threading.Interlocked.Increment(ref s_NextInstanceId);
            Engine.Register(copy);
            return copy;
        }

        // Deferred to the end of the step inside Engine.Step, at once otherwise.
        public static void Destroy(Object obj)
        {
            Engine.RequestDestroy(obj, 0f);
        }

        // Destroys the object once t seconds of engine time have passed.
        public static void Destroy(Object obj, float t)
        {
            Engine.RequestDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        // Objects of the type in the running world: components must be on active GameObjects outside the prefab root.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object obj in Engine.AllLiveObjects())
            {
                if (obj is T typed && Engine.IsInRunningWorld(obj))
                {
                    result.Add(typed);
                }
            }
            return result.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        // As in Unity, Awake and OnEnable run on the new instance.
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T instance = (T)Activator.CreateInstance(typeof(T), true);
            Engine.CallMessage(instance, "Awake");
            Engine.CallMessage(instance, "OnEnable");
            return instance;
        }
    }
}
