// Stand-in for the Unity engine: the Transform hierarchy. Unity itself is not available here.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Vector3 m_LocalPosition;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;
        private Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }

        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }

        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        public Vector3 position
        {
            get => m_Parent is null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        /// <summary>
        /// This multiplies scales per axis and ignores rotation; Unity's lossyScale also accounts
        /// for rotated, non-uniformly scaled parents.
        /// </summary>
        public Vector3 lossyScale => m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 right => rotation * Vector3.right;

        public Transform root => m_Parent is null ? this : m_Parent.root;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();

        public Transform parent { get => m_Parent; set => SetParent(value, true); }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            for (Transform t = newParent; t is not null; t = t.m_Parent)
            {
                if (ReferenceEquals(t, this)) return;
            }
            Engine.ChangeActivation(gameObject, () =>
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                m_Parent?.children.Remove(this);
                m_Parent = newParent;
                m_Parent?.children.Add(this);
                if (worldPositionStays)
                {
                    position = worldPosition;
                    rotation = worldRotation;
                    Vector3 parentScale = m_Parent is null ? Vector3.one : m_Parent.lossyScale;
                    m_LocalScale = Divide(worldScale, parentScale);
                }
            });
        }

        /// <summary>
        /// A root transform is left unchanged here; Unity reorders it among the scene's roots.
        /// </summary>
        public void SetAsLastSibling()
        {
            if (m_Parent is not null)
            {
                m_Parent.children.Remove(this);
                m_Parent.children.Add(this);
            }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
            return m_Parent is null ? local : m_Parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = m_Parent is null ? point : m_Parent.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(m_LocalRotation) * (local - m_LocalPosition), m_LocalScale);
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(direction, Vector3.up);
            }
        }

        // Puts `other` in this transform's place (pose, parent, children).
        internal void MoveTo(Transform other)
        {
            other.CopyLocalPose(this);
            other.m_Parent = m_Parent;
            if (m_Parent is not null)
            {
                m_Parent.children[m_Parent.children.IndexOf(this)] = other;
            }
            foreach (Transform child in children)
            {
                child.m_Parent = other;
                other.children.Add(child);
            }
            children.Clear();
        }

        internal void CopyLocalPose(Transform source)
        {
            m_LocalPosition = source.m_LocalPosition;
            m_LocalRotation = source.m_LocalRotation;
            m_LocalScale = source.m_LocalScale;
        }

        internal void Detach()
        {
            m_Parent?.children.Remove(this);
            m_Parent = null;
        }

        private static float Divide(float a, float b) => b == 0f ? 0f : a / b;

        private static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(Divide(a.x, b.x), Divide(a.y, b.y), Divide(a.z, b.z));
    }
}
