// Stand-in for the Unity engine (UnityEngine): Transform, the parent/child hierarchy and 3D
// position/rotation/scale (world = parent * local).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition = Vector3.zero;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;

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
            if ((object)parent == (object)m_Parent) return;
            if ((object)parent != null)
            {
                if (parent.m_Destroyed)
                {
                    Debug.LogError("SetParent: the new parent of '" + name + "' is destroyed");
                    return;
                }
                for (Transform t = parent; t != null; t = t.m_Parent)
                {
                    if (t == this)
                    {
                        Debug.LogError("SetParent: '" + name + "' cannot become a child of itself or of its descendant");
                        return;
                    }
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            LinkParent(parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                if ((object)parent != null)
                {
                    Vector3 ps = parent.lossyScale;
                    m_LocalScale = new Vector3(
                        ps.x != 0f ? worldScale.x / ps.x : m_LocalScale.x,
                        ps.y != 0f ? worldScale.y / ps.y : m_LocalScale.y,
                        ps.z != 0f ? worldScale.z / ps.z : m_LocalScale.z);
                }
                else
                {
                    m_LocalScale = worldScale;
                }
            }
            Engine.UpdateActiveTree(gameObject, (object)parent == null || parent.gameObject.m_ActiveInHierarchy);
        }

        // Changes the links only (no world-stays maths, no activation).
        internal void LinkParent(Transform parent)
        {
            if ((object)m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = parent;
            if ((object)parent != null) parent.m_Children.Add(this);
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        // Enumerates a snapshot of the children, in order.
        public IEnumerator GetEnumerator()
        {
            // Children moved or destroyed during the loop do not change it, unlike Unity, whose
            // enumerator reads the live child list by index.
            return m_Children.ToArray().GetEnumerator();
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        // Approximate under rotated, non-uniformly scaled parents, as in Unity.
        public Vector3 lossyScale
        {
            get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        // Local point to world point through every ancestor.
        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return (object)m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = (object)m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            Vector3 d = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(
                m_LocalScale.x != 0f ? d.x / m_LocalScale.x : 0f,
                m_LocalScale.y != 0f ? d.y / m_LocalScale.y : 0f,
                m_LocalScale.z != 0f ? d.z / m_LocalScale.z : 0f);
        }
    }
}
