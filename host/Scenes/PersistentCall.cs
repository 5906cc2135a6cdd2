/*
 * A Button's onClick call as the editor stores it in a scene or a prefab: a serialized target and
 * method name, with at most one argument (none when empty). Being serialized fields, they are copied by Instantiate
 * and pointed at the clone's own component, as Unity does with persistent listeners; a listener
 * added by code would stay with the prefab. The call joins the Button on this object when it wakes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host.Scenes
{
    public class PersistentCall : MonoBehaviour
    {
        [SerializeField] Object m_target;
        [SerializeField] string m_method;
        [SerializeField] string m_argument;

        public static void Add(Button button, Object target, string method, string argument = null)
        {
            var call = button.gameObject.AddComponent<PersistentCall>();
            call.m_target = target;
            call.m_method = method;
            call.m_argument = argument;
        }

        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(Invoke);
        }

        public Object Target
        {
            get { return m_target; }
        }

        /// <summary>True when it calls "Class.Method" (the target's class or a base of it), with this
        /// argument when one is named.</summary>
        public bool Calls(string classAndMethod, string argument)
        {
            for (var type = m_target.GetType(); type != null; type = type.BaseType)
            {
                if (type.Name + "." + m_method == classAndMethod)
                {
                    return argument.Length == 0 || argument == (m_argument ?? "");
                }
            }
            return false;
        }

        public void Invoke()
        {
            var method = m_target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .First(m => m.Name == m_method && m.GetParameters().Length == (string.IsNullOrEmpty(m_argument) ? 0 : 1));
            object[] args = string.IsNullOrEmpty(m_argument) ? new object[0]
                : new[] { Convert.ChangeType(m_argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            method.Invoke(m_target, args);
        }
    }
}
