// Stand-in of the Unity engine: GameObject (components, tag, layer, activation, Find, prefabs).
#region __ USINGS __
using System;
using System.Collections.Generic;
#endregion // USINGS

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        #region Fields
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_dontDestroy;
        internal bool m_asset;
        private string m_tag = "Untagged";
        #endregion

        #region Constructors
        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        /// <summary>A GameObject that is not placed anywhere yet (clones, prefabs).</summary>
        internal GameObject(string name, bool register)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (register)
            {
                Player.AddRoot(this, false);
            }
        }

        /// <summary>
        /// Host API: a GameObject that is an asset. It and everything parented under it gets no
        /// lifecycle message, is not found by Find, and is not destroyed by scene loads or Reset.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            GameObject go = new GameObject(name, false);
            go.m_asset = true;
            return go;
        }
        #endregion

        #region Properties
        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return m_tag; }
            // Any string is stored here; Unity throws when the tag is not defined in the project's
            // tag list.
            set { m_tag = value; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; !(t is null); t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>True when this object belongs to a prefab asset.</summary>
        internal bool IsAsset
        {
            get { return m_transform.Root.m_gameObject.m_asset; }
        }

        /// <summary>True when the engine drives this object: alive, active, in a scene.</summary>
        internal bool IsLive
        {
            get { return !m_destroyed && activeInHierarchy && !IsAsset; }
        }
        #endregion

        #region Activation and tags
        public void SetActive(bool value)
        {
            // A destroyed object returns silently here; in Unity, calling SetActive on a destroyed
            // GameObject throws a MissingReferenceException.
            if (m_activeSelf == value || m_destroyed)
            {
                return;
            }
            m_activeSelf = value;
            Player.RefreshTree(this);
        }

        public bool CompareTag(string tag)
        {
            return m_tag == tag;
        }
        #endregion

        #region Components
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return m_transform;
            }
            if (componentType == typeof(RectTransform))
            {
                if (!(m_transform is RectTransform))
                {
                    SwapTransform(new RectTransform());
                }
                return m_transform;
            }
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: cannot add a " + componentType.Name + " to " + name);
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && GetComponent(req.m_Type0) is null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            // DisallowMultipleComponent is not checked here, so a second component of such a type
            // is added; Unity refuses it.
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (c is MonoBehaviour mb)
            {
                mb.RefreshState();
            }
            return c;
        }

        /// <summary>Replaces the Transform by another (a RectTransform), keeping its place in the tree.</summary>
        internal void SwapTransform(Transform replacement)
        {
            Transform old = m_transform;
            replacement.m_gameObject = this;
            replacement.m_localPosition = old.m_localPosition;
            replacement.m_localScale = old.m_localScale;
            replacement.m_rotation = old.m_rotation;
            replacement.m_parent = old.m_parent;
            replacement.m_children.AddRange(old.m_children);
            foreach (Transform child in replacement.m_children)
            {
                child.m_parent = replacement;
            }
            if (!(old.m_parent is null))
            {
                int index = old.m_parent.m_children.IndexOf(old);
                old.m_parent.m_children[index] = replacement;
            }
            m_components[m_components.IndexOf(old)] = replacement;
            m_transform = replacement;
            old.m_children.Clear();
            old.m_destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var result = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    result.Add(t);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            foreach (GameObject go in m_transform.Subtree())
            {
                if (!IsActiveBelow(go))
                {
                    continue;
                }
                T found = go.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            foreach (GameObject go in m_transform.Subtree())
            {
                if (!includeInactive && !IsActiveBelow(go))
                {
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    if (c is T t)
                    {
                        result.Add(t);
                    }
                }
            }
            return result.ToArray();
        }
        // The search skips the objects switched off below this one; this object's own state and its
        // parents' don't matter, so a dialog can fill its texts before it is shown.
        private bool IsActiveBelow(GameObject go)
        {
            for (Transform t = go.transform; t != null && t != m_transform; t = t.parent)
            {
                if (!t.gameObject.activeSelf)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Find
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject root in Player.RootObjects)
                {
                    if (root.name != rootName || !root.activeInHierarchy)
                    {
                        continue;
                    }
                    Transform found = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
                    if (!(found is null) && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject go in Player.AllObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub; Unity throws for an
            // undefined tag.
            var result = new List<GameObject>();
            foreach (GameObject go in Player.AllObjects())
            {
                if (go.m_tag == tag && go.activeInHierarchy)
                {
                    result.Add(go);
                }
            }
            return result.ToArray();
        }
        #endregion
    }
}
