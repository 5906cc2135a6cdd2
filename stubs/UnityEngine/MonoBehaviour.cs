// Stand-in of the Unity engine: MonoBehaviour, its lifecycle state, and the messages the engine
// sends by name through reflection (private methods too), as Unity does.
#region __ USINGS __
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
#endregion // USINGS

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        #region Lifecycle state
        [NonSerialized] internal bool m_awoken;
        [NonSerialized] internal bool m_live;
        [NonSerialized] internal bool m_started;

        /// <summary>
        /// Brings the messages in line with the current state: Awake once the object is active,
        /// OnEnable/OnDisable as "enabled and active" changes; a deactivated object's coroutines end.
        /// </summary>
        internal void RefreshState()
        {
            if (m_destroyed)
            {
                return;
            }
            if (!m_gameObject.IsLive)
            {
                if (m_live)
                {
                    m_live = false;
                    Player.Unlist(this);
                    Messages.Send(this, Message.OnDisable);
                }
                if (!m_gameObject.activeInHierarchy || m_gameObject.m_destroyed)
                {
                    Coroutines.StopAll(this);
                }
                return;
            }
            if (Player.s_deferLifecycle)
            {
                return;
            }
            if (!m_awoken)
            {
                m_awoken = true;
                Messages.Send(this, Message.Awake);
                if (m_destroyed || !m_gameObject.IsLive)
                {
                    return;
                }
            }
            if (m_enabled && !m_live)
            {
                m_live = true;
                Player.List(this);
                if (!m_started)
                {
                    Player.QueueStart(this);
                }
                Messages.Send(this, Message.OnEnable);
            }
            else if (!m_enabled && m_live)
            {
                m_live = false;
                Player.Unlist(this);
                Messages.Send(this, Message.OnDisable);
            }
        }
        #endregion

        #region Coroutines
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (m_destroyed || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_owner, this))
            {
                routine.Stop();
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }
        #endregion
    }

    internal enum Message
    {
        Awake,
        OnEnable,
        Start,
        Update,
        LateUpdate,
        OnDisable,
        OnDestroy,
        OnApplicationPause,
        OnApplicationFocus,
        OnCollisionEnter2D,
        OnTriggerEnter2D,
    }

    /// <summary>Finds and calls the engine messages by name; MethodInfos are cached per type.</summary>
    internal static class Messages
    {
        private static readonly string[] Names = Enum.GetNames(typeof(Message));
        private static readonly Dictionary<Type, MethodInfo[]> Cache = new Dictionary<Type, MethodInfo[]>();

        internal static MethodInfo Find(Type type, Message message)
        {
            if (!Cache.TryGetValue(type, out MethodInfo[] methods))
            {
                methods = new MethodInfo[Names.Length];
                for (int i = 0; i < Names.Length; i++)
                {
                    Message m = (Message)i;
                    // Each message is looked up only with this exact parameter list, so an
                    // OnCollisionEnter2D declared without its Collision2D parameter is never
                    // called in this stub, while Unity also calls that parameterless form.
                    Type[] args = m == Message.OnApplicationPause || m == Message.OnApplicationFocus
                        ? new[] { typeof(bool) }
                        : m == Message.OnCollisionEnter2D ? new[] { typeof(Collision2D) }
                        : m == Message.OnTriggerEnter2D ? new[] { typeof(Collider2D) } : Type.EmptyTypes;
                    for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    {
                        MethodInfo mi = t.GetMethod(Names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                        if (mi != null)
                        {
                            methods[i] = mi;
                            break;
                        }
                    }
                }
                Cache[type] = methods;
            }
            return methods[(int)message];
        }

        internal static void Send(MonoBehaviour mb, Message message, params object[] args)
        {
            MethodInfo mi = Find(mb.GetType(), message);
            if (mi == null)
            {
                return;
            }
            try
            {
                object result = mi.Invoke(mb, args.Length == 0 ? null : args);
                if (message == Message.Start && result is IEnumerator routine && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
                {
                    Coroutines.Start(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }
}
