/*
 * Fills what a Unity scene file would hold for fields the scene builders leave unset. For each
 * null serialized field (public or [SerializeField], instance) of every component under the given
 * roots:
 * - a component type: the game's own classes, the EventSystem and the Camera take the instance
 *   already there, under the owner first, then anywhere in the scene; the engine's parts (a Text,
 *   an Image, a Transform...) and a class found nowhere get a new child object carrying it, whose
 *   own fields are filled in turn (up to a depth); a Button comes with an Image and a Text child,
 *   as the editor makes one;
 * - a GameObject: a new child named after the field;
 * - an asset (Sprite, Font, AudioClip, Material...): a blank placeholder from Resources.Load of a
 *   path named after the field;
 * - a UnityEvent, an AnimationCurve or a [Serializable] class: a new one (its fields filled too);
 * - an array or a list: an empty one, as Unity's serializer never leaves them null; filling them
 *   is the builders' work, as are abstract component types, which can't be created.
 * Strings stay as the builder set them, or empty, as Unity has them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public static class SceneFiller
    {
        const int MaxDepth = 4;

        static readonly Type[] s_sharedEngineTypes = { typeof(EventSystem), typeof(Camera) };

        /// <summary>Fills the components under these roots; instances are looked up among them.</summary>
        public static void Fill(params GameObject[] roots)
        {
            var scope = roots.SelectMany(Unity.SelfAndDescendants).ToList();
            foreach (var component in scope.SelectMany(Unity.Components).ToList())
            {
                FillObject(component, component.transform, scope, 0);
            }
        }

        static void FillObject(object target, Transform owner, List<GameObject> scope, int depth)
        {
            foreach (var field in SerializedFields(target.GetType()))
            {
                object value = field.GetValue(target);
                if (!IsNull(value))
                {
                    continue;
                }

                object made = Make(field, owner, scope, depth);
                if (made != null)
                {
                    field.SetValue(target, made);
                }
            }
        }

        static object Make(FieldInfo field, Transform owner, List<GameObject> scope, int depth)
        {
            Type type = field.FieldType;
            string name = CleanName(field.Name);

            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
            {
                return Activator.CreateInstance(type);
            }
            if (type == typeof(GameObject))
            {
                return NewChild(name, owner).gameObject;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract)
                {
                    return null;
                }
                if (type == typeof(Transform))
                {
                    return NewChild(name, owner);
                }
                if (type == typeof(RectTransform))
                {
                    return NewChild(name, owner).gameObject.AddComponent<RectTransform>();
                }
                if (IsShared(type))
                {
                    // The one under the owner first (a dialog's own list), then any in the scene.
                    var existing = Unity.SelfAndDescendants(owner.gameObject).Concat(scope)
                        .Select(go => Unity.GetComponent(go, type)).FirstOrDefault(c => c != null);
                    if (existing != null)
                    {
                        return existing;
                    }
                }
                if (depth >= MaxDepth)
                {
                    return null;
                }

                Transform child;
                Component component;
                if (type == typeof(Button))
                {
                    // As the editor makes one: with an Image, and a Text child for its label.
                    var button = Scenes.Build.Button(name, owner, label: "");
                    child = button.transform;
                    component = button;
                }
                else
                {
                    child = NewChild(name, owner);
                    component = Unity.AddComponent(child.gameObject, type);
                }
                scope.Add(child.gameObject);
                foreach (var added in Unity.Components(child.gameObject).ToList())
                {
                    FillObject(added, child, scope, depth + 1);
                }
                return component;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Unity.LoadAsset(type, name);
            }
            if (type.IsClass && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null
                && (type.IsSerializable || type.Namespace != null && type.Namespace.StartsWith("UnityEngine")))
            {
                object made = Activator.CreateInstance(type);
                if (depth < MaxDepth)
                {
                    FillObject(made, owner, scope, depth + 1);
                }
                return made;
            }
            return null;
        }

        /// <summary>The game's own classes and a scene's one-of engine parts are found, not made.</summary>
        static bool IsShared(Type type)
        {
            return s_sharedEngineTypes.Contains(type)
                || type.Namespace == null || !type.Namespace.StartsWith("UnityEngine");
        }

        static Transform NewChild(string name, Transform parent)
        {
            // Parented before anything is added, so that a child of a prefab stays an asset.
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        static bool IsNull(object value)
        {
            var unityObject = value as Object;
            return value == null || (unityObject is not null && unityObject == null);
        }

        /// <summary>"m_goldCountText" → "goldCountText".</summary>
        static string CleanName(string fieldName)
        {
            return fieldName.StartsWith("m_") ? fieldName.Substring(2) : fieldName;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                if (t.Assembly == typeof(Object).Assembly && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"))
                {
                    yield break;
                }
                foreach (var field in t.GetFields(flags))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute))
                        || field.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute)))
                    {
                        continue;
                    }
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        yield return field;
                    }
                }
            }
        }
    }
}
