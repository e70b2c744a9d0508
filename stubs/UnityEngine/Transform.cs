// Stand-in for Unity's Transform, written for this project: the parent/child tree and local
// position, rotation and scale; world values come from the parent chain (exact unless a parent
// mixes non-uniform scale with rotation).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        private Vector3 m_LocalPosition = Vector3.zero;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;

        // Only GameObject creates transforms.
        internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (m_Destroyed || ReferenceEquals(parent, m_Parent) || (parent != null && parent.m_Destroyed))
            {
                return;
            }
            if (parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("Cannot make " + name + " a child of itself or of its own child.");
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool before = m_GameObject.activeInHierarchy;
            SetParentRaw(parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                m_LocalScale = DivideScale(worldScale, m_Parent != null ? m_Parent.lossyScale : Vector3.one);
            }
            Engine.ActiveStateChanged(m_GameObject, before, m_GameObject.activeInHierarchy);
        }

        // Moves the transform in the tree without touching local values or lifecycle calls.
        internal void SetParentRaw(Transform parent)
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
            }
        }

        public Transform root
        {
            get { return m_Parent != null ? m_Parent.root : this; }
        }

        // A direct child by name; "a/b" walks down one name per level.
        public int childCount => m_Children.Count;

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length > 0)
                {
                    current = current.m_Children.Find(child => child.name == part);
                    if (current == null)
                    {
                        return null;
                    }
                }
            }
            return current;
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform current = this; current != null; current = current.m_Parent)
            {
                if (ReferenceEquals(current, parent))
                {
                    return true;
                }
            }
            return false;
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value.Normalized(); }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = (m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value).Normalized(); }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        /// <summary>
        /// Unity's TransformPoint and InverseTransformPoint are public; in this stub both are
        /// private and serve only the position property, so code outside the stub cannot call them.
        /// </summary>
        private Vector3 TransformPoint(Vector3 localPoint)
        {
            return position + rotation * Vector3.Scale(lossyScale, localPoint);
        }

        private Vector3 InverseTransformPoint(Vector3 worldPoint)
        {
            return DivideScale(Quaternion.Inverse(rotation) * (worldPoint - position), lossyScale);
        }

        // A zero scale component leaves that component at zero rather than dividing by it.
        private static Vector3 DivideScale(Vector3 value, Vector3 scale)
        {
            return new Vector3(scale.x != 0f ? value.x / scale.x : 0f, scale.y != 0f ? value.y / scale.y : 0f, scale.z != 0f ? value.z / scale.z : 0f);
        }
    }
}
