/*
 * The few engine look-ups the host makes with a Type known only at run time: walking a hierarchy,
 * listing, finding and adding components, loading a placeholder asset, finding a type by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static class Unity
    {
        /// <summary>The object and everything under it, active or not, in hierarchy order.</summary>
        public static IEnumerable<GameObject> SelfAndDescendants(GameObject go)
        {
            yield return go;
            for (int i = 0; i < go.transform.childCount; i++)
            {
                foreach (var child in SelfAndDescendants(go.transform.GetChild(i).gameObject))
                {
                    yield return child;
                }
            }
        }

        public static IEnumerable<Component> Components(GameObject go)
        {
            return go.GetComponents<Component>();
        }

        public static Component GetComponent(GameObject go, Type type)
        {
            return Components(go).FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        public static Component AddComponent(GameObject go, Type type)
        {
            return go.AddComponent(type);
        }

        public static Object LoadAsset(Type type, string path)
        {
            return Resources.Load(path, type);
        }

        /// <summary>A class of the game or of the stand-ins by its name, e.g. "TabsController".</summary>
        public static Type FindType(string name)
        {
            foreach (var assembly in new[] { typeof(Initializer).Assembly, typeof(Object).Assembly })
            {
                var type = assembly.GetTypes().FirstOrDefault(t => t.Name == name);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }
    }
}
