// Stand-in of the Unity engine: UnityEngine.Events (UnityAction, UnityEvent).
#region __ USINGS __
using System;
using System.Collections.Generic;
#endregion // USINGS

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Only listeners added through AddListener exist in this stub; Unity's events also keep
    /// persistent listeners set in the Inspector, which Invoke calls as well and RemoveAllListeners
    /// leaves in place.
    /// </summary>
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_listeners = new List<Delegate>();

        public void RemoveAllListeners()
        {
            m_listeners.Clear();
        }

        internal void Add(Delegate call)
        {
            m_listeners.Add(call);
        }

        internal void Remove(Delegate call)
        {
            m_listeners.RemoveAll(l => l.Equals(call));
        }
    }

    /// <summary>Invoke calls the listeners in the order they were added; listeners added meanwhile wait for the next Invoke.</summary>
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Remove(call);
        }

        public void Invoke()
        {
            foreach (UnityAction listener in m_listeners.ToArray())
            {
                listener();
            }
        }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in m_listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}
