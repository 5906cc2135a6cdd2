/*
 * What the scene builders use to compose a scene in code as the editor would: objects under a
 * parent, labels, buttons wired to a handler (a persistent onClick listener), prefabs, and the
 * serialized fields, private ones too, set by name.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class Build
    {
        /// <summary>The width of the camera's view in world units (orthographic size 6.4, 720x1280).</summary>
        public const float ViewWidth = 7.2f;
        public const float CameraSize = 6.4f;

        public static GameObject Object(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            if (!active)
            {
                go.SetActive(false);
            }
            return go;
        }

        public static T Object<T>(string name, Transform parent = null, bool active = true) where T : Component
        {
            return Object(name, parent, active).AddComponent<T>();
        }

        public static GameObject Prefab(string name)
        {
            return GameObject.CreatePrefab(name);
        }

        public static Text Label(string name, Transform parent, string text = "")
        {
            var label = Object<Text>(name, parent);
            label.text = text;
            return label;
        }

        /// <summary>An Image and a Button, as the editor's UI Button, with a Text child when labelled;
        /// its onClick calls target.method(argument), set as the editor sets it (see PersistentCall);
        /// an OnButtonClickTrigger reports each click (the click sound).</summary>
        public static Button Button(string name, Transform parent, UnityEngine.Object target = null, string method = null,
            string label = null, string argument = null)
        {
            var go = Object(name, parent);
            go.AddComponent<Image>();
            var button = go.AddComponent<Button>();
            go.AddComponent<OnButtonClickTrigger>();
            if (method != null)
            {
                PersistentCall.Add(button, target, method, argument);
            }
            if (label != null)
            {
                Label("Text", go.transform, label);
            }
            return button;
        }

        /// <summary>The Text child of a labelled Button (found while its object is still inactive).</summary>
        public static Text LabelOf(Button button)
        {
            return button.transform.Find("Text").GetComponent<Text>();
        }

        /// <summary>The main camera: orthographic, centred on the world's origin.</summary>
        public static Camera MainCamera()
        {
            var camera = Object<Camera>("Main Camera");
            camera.tag = "MainCamera";
            camera.orthographicSize = CameraSize;
            camera.transform.position = new Vector3(0f, 0f, -10f);
            return camera;
        }

        public static Slider Slider(string name, Transform parent, float max = 1f)
        {
            var slider = Object<Slider>(name, parent);
            slider.maxValue = max;
            return slider;
        }

        /// <summary>A vertical scroll view: the ScrollRect on the object, its content a child.</summary>
        public static ScrollRect ScrollView(GameObject go)
        {
            var scroll = go.GetComponent<ScrollRect>() ?? go.AddComponent<ScrollRect>();
            scroll.content = Object<RectTransform>("Content", go.transform);
            return scroll;
        }

        /// <summary>Sets a serialized field, private or inherited, by its name.</summary>
        public static void Set(object target, string fieldName, object value)
        {
            Field(target.GetType(), fieldName).SetValue(target, value);
        }

        public static T Get<T>(object target, string fieldName)
        {
            return (T)Field(target.GetType(), fieldName).GetValue(target);
        }

        static FieldInfo Field(Type type, string fieldName)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null; t = t.BaseType)
            {
                var field = t.GetField(fieldName, flags);
                if (field != null)
                {
                    return field;
                }
            }
            throw new MissingFieldException(type.Name, fieldName);
        }
    }
}
