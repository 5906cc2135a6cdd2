// Stand-in of the Unity engine: UnityEngine.Object (name, Unity's null rule for destroyed objects,
// Instantiate with reference remapping, Destroy, DontDestroyOnLoad, FindObjectOfType).
#region __ USINGS __
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
#endregion // USINGS

namespace UnityEngine
{
    public class Object
    {
        #region Fields
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] private string m_name;
        #endregion

        #region Name
        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_name;
        }

        internal virtual void SetName(string value)
        {
            m_name = value;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
        #endregion

        #region Unity's null rule
        internal static bool IsNull(Object o)
        {
            return (object)o == null || o.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o is null && other != null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion

        #region Instantiate
        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent, worldPositionStays, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, position, rotation);
        }
        #endregion

        #region Destroy, DontDestroyOnLoad, Find
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            Player.QueueDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go is null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (IsNull(go))
            {
                return;
            }
            if (!(go.transform.parent is null))
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            Player.MoveToDontDestroy(go);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Player.AllObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T found)
                {
                    return found;
                }
                foreach (Component c in go.m_components)
                {
                    if (c is T t && !c.m_destroyed)
                    {
                        return t;
                    }
                }
            }
            return null;
        }
        #endregion

        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }
    }

    /// <summary>
    /// Instantiate's work: clones a GameObject hierarchy with new component instances, copies the
    /// fields the engine serializes, and points references inside the hierarchy at the clones.
    /// </summary>
#pragma warning disable SYSLIB0050 // the serialization flags are what Unity's serializer reads too
    internal static class Cloner
    {
        private const int MaxDepth = 7;
        private static readonly object Skip = new object();
        private static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            GameObject srcGo = original as GameObject;
            if (srcGo is null && original is Component)
            {
                srcGo = ((Component)original).gameObject;
            }
            // An asset that is not a GameObject is copied member by member in this stub, so its
            // lists and other reference fields stay shared with the original and its
            // non-serialized fields are copied as well; Unity instead instantiates such an object
            // through its serializer, which copies the serialized data into new instances.
            if (srcGo is null)
            {
                // An asset that is not a GameObject: a plain copy.
                Object copy = original.ShallowCopy();
                copy.m_destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(srcGo, map, pairs);
            foreach (var pair in pairs)
            {
                CopyComponent(pair.Key, pair.Value, map);
            }
            root.name = srcGo.name + "(Clone)";

            Transform rootTr = root.transform;
            if (position.HasValue)
            {
                Player.AddRoot(root, false);
                rootTr.position = position.Value;
                rootTr.rotation = rotation.Value;
            }
            else if (!(parent is null))
            {
                Vector3 worldPos = srcGo.transform.position;
                rootTr.AttachTo(parent);
                if (worldPositionStays)
                {
                    rootTr.position = worldPos;
                }
            }
            else
            {
                Player.AddRoot(root, false);
            }

            Player.RefreshTree(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name, false);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.m_activeSelf = src.m_activeSelf;
            map[src] = dst;

            foreach (Component c in src.m_components)
            {
                if (c.m_destroyed)
                {
                    continue;
                }
                Component copy;
                if (c is Transform)
                {
                    if (c is RectTransform)
                    {
                        dst.SwapTransform(new RectTransform());
                    }
                    copy = dst.transform;
                }
                else
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.m_gameObject = dst;
                    dst.m_components.Add(copy);
                }
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }

            foreach (Transform child in src.transform.m_children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map, pairs);
                childCopy.transform.m_parent = dst.transform;
                dst.transform.m_children.Add(childCopy.transform);
            }
            return dst;
        }

        private static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Transform srcTr)
            {
                Transform dstTr = (Transform)dst;
                dstTr.m_localPosition = srcTr.m_localPosition;
                dstTr.m_localScale = srcTr.m_localScale;
                dstTr.m_rotation = srcTr.m_rotation;
                if (src is RectTransform srcRect)
                {
                    ((RectTransform)dst).sizeDelta = srcRect.sizeDelta;
                }
                return;
            }
            if (src is Behaviour srcBeh)
            {
                ((Behaviour)dst).m_enabled = srcBeh.m_enabled;
            }
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                CopyFields(t, src, dst, map, 0);
            }
        }

        private static void CopyFields(Type t, object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            bool engine = t.Assembly == EngineAssembly;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!IsSerialized(f, engine))
                {
                    continue;
                }
                object value = CopyValue(f.GetValue(src), f.FieldType, map, depth);
                if (!ReferenceEquals(value, Skip))
                {
                    f.SetValue(dst, value);
                }
            }
        }

        private static bool IsSerialized(FieldInfo f, bool engine)
        {
            if (f.IsStatic || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0)
            {
                return false;
            }
            bool marked = f.IsDefined(typeof(SerializeField), false);
            if (engine)
            {
                return true;
            }
            if (f.IsInitOnly || (f.Name.StartsWith("<") && !marked))
            {
                return false;
            }
            return f.IsPublic || marked;
        }

        private static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            // Unity does serialize a UnityEvent field together with its persistent listeners, so a
            // clone there gets the original's persistent listeners; this stub skips the whole
            // field instead.
            if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t))
            {
                // Listeners added by code are not serialized: the clone keeps the ones its constructor made.
                return false;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            // The element type is checked recursively, so a List of Lists or an array of arrays
            // counts as serializable and is copied here, while Unity's serializer does not
            // serialize nested collections at all.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            if (t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition || t.IsPointer)
            {
                return false;
            }
            if (t.Assembly == EngineAssembly && t.IsValueType)
            {
                return true;
            }
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !(t.Namespace ?? "").StartsWith("System");
        }

        private static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (!IsSerializableType(declared) || depth > MaxDepth)
            {
                return Skip;
            }
            // Null is kept as null here for every serializable type; Unity's serializer keeps null
            // only for Object references and gives the clone an empty string, an empty array or
            // list, or a new instance of a plain serializable class instead.
            if (value == null)
            {
                return null;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string)
            {
                return value;
            }
            if (value is Array array)
            {
                Type elem = t.GetElementType();
                Array copy = Array.CreateInstance(elem, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object v = CopyValue(array.GetValue(i), elem, map, depth + 1);
                    copy.SetValue(ReferenceEquals(v, Skip) ? null : v, i);
                }
                return copy;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elem = t.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    object v = CopyValue(item, elem, map, depth + 1);
                    copy.Add(ReferenceEquals(v, Skip) ? null : v);
                }
                return copy;
            }
            if (t.Assembly == EngineAssembly && t.IsValueType)
            {
                return value;
            }
            // A serializable plain class or struct: a new instance with its serializable fields copied.
            object result = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
            for (Type k = t; k != null && k != typeof(object) && k != typeof(ValueType); k = k.BaseType)
            {
                CopyFields(k, value, result, map, depth + 1);
            }
            return result;
        }
    }
#pragma warning restore SYSLIB0050
}
