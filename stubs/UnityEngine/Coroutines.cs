// Stand-in of the Unity engine: coroutines and the yield instructions
// (null, WaitForSeconds, WaitForEndOfFrame, Coroutine, nested IEnumerator, WWW, AsyncOperation).
#region __ USINGS __
using System;
using System.Collections;
using System.Collections.Generic;
#endregion // USINGS

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Only isDone and progress exist here; Unity's AsyncOperation also has allowSceneActivation,
    /// priority and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress
        {
            // Progress jumps straight from 0 to 1 here, unlike Unity, which reports values in
            // between while the operation is running.
            get { return isDone ? 1f : 0f; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        #region Fields
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        private object m_waitOn;
        private int m_yieldFrame;
        private double m_resumeAt;
        private bool m_atEndOfFrame;
        private int m_endOfFrameFrame;
        #endregion

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
            m_stack.Push(routine);
        }

        internal void Stop()
        {
            m_done = true;
            m_stack.Clear();
        }

        /// <summary>Runs the routine until its next yield (or its end).</summary>
        internal void Advance()
        {
            while (!m_done)
            {
                IEnumerator top = m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (m_done)
                {
                    return;
                }
                if (!moved)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0)
                    {
                        // As in Unity, a coroutine waiting on this one goes on at once.
                        m_done = true;
                        Coroutines.ResumeWaitersOf(this);
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    m_stack.Push(nested);
                    continue;
                }
                Wait(current);
                return;
            }
        }

        private void Wait(object current)
        {
            m_waitOn = current;
            m_yieldFrame = Player.s_frame;
            m_atEndOfFrame = current is WaitForEndOfFrame;
            if (m_atEndOfFrame)
            {
                m_endOfFrameFrame = Player.s_inFrame && !Player.s_endOfFramePhase ? Player.s_frame : Player.s_frame + 1;
            }
            if (current is WaitForSeconds wait)
            {
                m_resumeAt = Player.s_time + wait.m_seconds;
            }
        }

        /// <summary>True when the wait is over, in the coroutine phase after Update.</summary>
        internal bool IsDue()
        {
            if (m_atEndOfFrame)
            {
                return false;
            }
            switch (m_waitOn)
            {
                case WaitForSeconds _:
                    return Player.s_frame > m_yieldFrame && Player.s_time >= m_resumeAt - 1e-6;
                case Coroutine other:
                    return other.m_done;
                case WWW www:
                    return www.isDone && Player.s_frame > m_yieldFrame;
                case AsyncOperation op:
                    return op.isDone && Player.s_frame > m_yieldFrame;
                default:
                    return Player.s_frame > m_yieldFrame;
            }
        }

        internal bool IsWaitingOn(Coroutine other)
        {
            return !m_done && ReferenceEquals(m_waitOn, other);
        }

        internal bool IsDueAtEndOfFrame()
        {
            return m_atEndOfFrame && m_endOfFrameFrame <= Player.s_frame;
        }
    }

    /// <summary>The running coroutines of all MonoBehaviours.</summary>
    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            s_running.Add(c);
            c.Advance();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in s_running)
            {
                if (ReferenceEquals(c.m_owner, owner) && ReferenceEquals(c.m_routine, routine))
                {
                    c.Stop();
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_running)
            {
                if (ReferenceEquals(c.m_owner, owner))
                {
                    c.Stop();
                }
            }
        }

        internal static void ResumeWaitersOf(Coroutine finished)
        {
            foreach (Coroutine c in s_running.ToArray())
            {
                if (c.IsWaitingOn(finished))
                {
                    c.Advance();
                }
            }
        }

        internal static void ResumeDue(bool endOfFrame)
        {
            foreach (Coroutine c in s_running.ToArray())
            {
                if (c.m_done)
                {
                    continue;
                }
                if (endOfFrame ? c.IsDueAtEndOfFrame() : c.IsDue())
                {
                    c.Advance();
                }
            }
            s_running.RemoveAll(c => c.m_done);
        }

        internal static void Clear()
        {
            foreach (Coroutine c in s_running)
            {
                c.Stop();
            }
            s_running.Clear();
        }
    }
}
