// Stand-in of the Unity engine: Transform tree and RectTransform.
// World position = parent's position + parent's lossy scale * localPosition; rotations are kept
// but do not turn positions.
#region __ USINGS __
using System.Collections;
using System.Collections.Generic;
#endregion // USINGS

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        #region Fields
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition;
        internal Vector3 m_localScale = new Vector3(1f, 1f, 1f);
        internal Quaternion m_rotation = Quaternion.identity;
        #endregion

        #region Tree
        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        internal Transform Root
        {
            get
            {
                Transform t = this;
                while (!(t.m_parent is null))
                {
                    t = t.m_parent;
                }
                return t;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_children.ToArray().GetEnumerator();
        }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next is null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_parent))
            {
                return;
            }
            for (Transform t = p; !(t is null); t = t.m_parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("SetParent: " + name + " cannot become a child of its own child.");
                    return;
                }
            }
            Vector3 worldPos = position;
            Vector3 worldScale = lossyScale;
            bool dontDestroy = Root.m_gameObject.m_dontDestroy;
            Detach();
            if (p is null)
            {
                Player.AddRoot(m_gameObject, dontDestroy);
            }
            else
            {
                AttachTo(p);
            }
            if (worldPositionStays)
            {
                position = worldPos;
                Vector3 parentScale = p is null ? Vector3.one : p.lossyScale;
                m_localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            Player.RefreshTree(m_gameObject);
        }

        internal void Detach()
        {
            if (m_parent is null)
            {
                Player.RemoveRoot(m_gameObject);
            }
            else
            {
                m_parent.m_children.Remove(this);
                m_parent = null;
            }
        }

        internal void AttachTo(Transform p)
        {
            m_parent = p;
            p.m_children.Add(this);
        }

        /// <summary>This object and all under it, depth first.</summary>
        internal IEnumerable<GameObject> Subtree()
        {
            yield return m_gameObject;
            foreach (Transform child in m_children.ToArray())
            {
                foreach (GameObject go in child.Subtree())
                {
                    yield return go;
                }
            }
        }
        #endregion

        #region Position, scale, rotation
        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_localScale;
                for (Transform t = m_parent; !(t is null); t = t.m_parent)
                {
                    s = Vector3.Scale(s, t.m_localScale);
                }
                return s;
            }
        }

        public Vector3 position
        {
            get { return m_parent is null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set
            {
                if (m_parent is null)
                {
                    m_localPosition = value;
                    return;
                }
                Vector3 origin = m_parent.position;
                Vector3 scale = m_parent.lossyScale;
                m_localPosition = new Vector3(Divide(value.x - origin.x, scale.x), Divide(value.y - origin.y, scale.y), Divide(value.z - origin.z, scale.z));
            }
        }

        /// <summary>
        /// The rotation is stored on each object and never combined with its parent's, so it serves
        /// as both local and world rotation; in Unity, rotation is the world rotation, made from
        /// the parents' rotations and localRotation.
        /// </summary>
        public Quaternion rotation
        {
            get { return m_rotation; }
            set { m_rotation = value; }
        }

        public Vector3 eulerAngles
        {
            get { return m_rotation.eulerAngles; }
            set { m_rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 TransformPoint(Vector3 v)
        {
            return position + Vector3.Scale(lossyScale, v);
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
        #endregion
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // The anchored position here is simply the x and y of localPosition, with no anchors
            // or pivot; in Unity it is measured from the anchor reference point, so the two match
            // only in particular anchor and pivot layouts.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get; set; }
    }
}
