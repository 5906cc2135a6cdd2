// Stand-in of the Unity engine: the player loop. The host runs frames of 1/60 s through it.
// Frame order: Time; pending Start(); a physics step; Update(); due coroutines; LateUpdate(); WaitForEndOfFrame
// coroutines; due Destroy()s; a pending scene load; one-frame input states cleared.
#region __ USINGS __
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
#endregion // USINGS

namespace UnityEngine
{
    public static class Player
    {
        #region State
        internal const float FrameTime = 1f / 60f;

        internal static int s_frame;
        internal static double s_time;
        internal static bool s_inFrame;
        internal static bool s_endOfFramePhase;
        internal static bool s_deferLifecycle;

        private static readonly List<GameObject> s_sceneRoots = new List<GameObject>();
        private static readonly List<GameObject> s_dontDestroyRoots = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_live = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, double>> s_destroyQueue = new List<KeyValuePair<Object, double>>();
        #endregion

        #region Host API
        /// <summary>One frame of 1/60 s.</summary>
        public static void Frame()
        {
            s_frame++;
            s_time = s_frame * (double)FrameTime;
            s_inFrame = true;
            s_endOfFramePhase = false;
            try
            {
                RunStarts();
                // Exactly one physics step of one frame's length runs per frame in this stub,
                // while Unity runs zero or more fixed steps per frame at Time.fixedDeltaTime,
                // which is 0.02 s by default.
                Physics2D.Simulate(FrameTime);
                foreach (MonoBehaviour mb in s_live.ToArray())
                {
                    if (mb.m_live && mb.m_started)
                    {
                        Messages.Send(mb, Message.Update);
                    }
                }
                Coroutines.ResumeDue(false);
                foreach (MonoBehaviour mb in s_live.ToArray())
                {
                    if (mb.m_live && mb.m_started)
                    {
                        Messages.Send(mb, Message.LateUpdate);
                    }
                }
                s_endOfFramePhase = true;
                Coroutines.ResumeDue(true);
                // Due destroys run here only after the WaitForEndOfFrame coroutines have resumed;
                // in Unity an object passed to Destroy during a frame is gone before rendering,
                // and so before those coroutines resume.
                RunDueDestroys();
                SceneManager.RunPendingLoad();
            }
            finally
            {
                Input.EndFrame();
                s_inFrame = false;
                s_endOfFramePhase = false;
            }
        }

        /// <summary>Frame() until that much game time has passed.</summary>
        public static void Run(float seconds)
        {
            double end = s_time + seconds - 1e-6;
            while (s_time < end)
            {
                Frame();
            }
        }

        /// <summary>Destroys every object at once, drops pending work, rewinds the time.</summary>
        public static void Reset()
        {
            for (int pass = 0; pass < 3 && s_sceneRoots.Count + s_dontDestroyRoots.Count > 0; pass++)
            {
                var roots = new List<GameObject>(s_sceneRoots);
                roots.AddRange(s_dontDestroyRoots);
                foreach (GameObject go in roots)
                {
                    DestroyNow(go);
                }
            }
            s_sceneRoots.Clear();
            s_dontDestroyRoots.Clear();
            s_live.Clear();
            s_startQueue.Clear();
            s_destroyQueue.Clear();
            Coroutines.Clear();
            SceneManager.ResetState();
            Input.ResetState();
            PlayerPrefs.DropCache();
            s_frame = 0;
            s_time = 0;
            s_deferLifecycle = false;
        }

        public static void ApplicationPause(bool paused)
        {
            Broadcast(Message.OnApplicationPause, paused);
        }

        public static void ApplicationFocus(bool focus)
        {
            Broadcast(Message.OnApplicationFocus, focus);
        }

        /// <summary>The live root objects: scene objects in creation order, then the DontDestroyOnLoad ones.</summary>
        public static IEnumerable<GameObject> RootObjects
        {
            get
            {
                var roots = new List<GameObject>(s_sceneRoots);
                roots.AddRange(s_dontDestroyRoots);
                return roots;
            }
        }
        #endregion

        #region Objects
        /// <summary>Every live object, depth first in hierarchy order.</summary>
        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject root in RootObjects)
            {
                foreach (GameObject go in root.transform.Subtree())
                {
                    if (!go.m_destroyed)
                    {
                        yield return go;
                    }
                }
            }
        }

        internal static void AddRoot(GameObject go, bool dontDestroy)
        {
            go.m_dontDestroy = dontDestroy;
            (dontDestroy ? s_dontDestroyRoots : s_sceneRoots).Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            if (!s_sceneRoots.Remove(go))
            {
                s_dontDestroyRoots.Remove(go);
            }
        }

        internal static void MoveToDontDestroy(GameObject go)
        {
            if (s_sceneRoots.Remove(go))
            {
                AddRoot(go, true);
            }
        }

        /// <summary>Sends the messages that the (de)activation of this subtree calls for.</summary>
        internal static void RefreshTree(GameObject root)
        {
            foreach (GameObject go in root.transform.Subtree())
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        mb.RefreshState();
                    }
                }
            }
        }

        /// <summary>After a scene builder: Awake/OnEnable for all that are active, in hierarchy order.</summary>
        internal static void WakeAll()
        {
            foreach (GameObject root in RootObjects)
            {
                if (!root.m_destroyed)
                {
                    RefreshTree(root);
                }
            }
        }

        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in s_sceneRoots.ToArray())
            {
                DestroyNow(go);
            }
        }
        #endregion

        #region Lifecycle lists
        internal static void List(MonoBehaviour mb)
        {
            s_live.Add(mb);
        }

        internal static void Unlist(MonoBehaviour mb)
        {
            s_live.Remove(mb);
        }

        internal static void QueueStart(MonoBehaviour mb)
        {
            s_startQueue.Add(mb);
        }

        private static void RunStarts()
        {
            while (s_startQueue.Count > 0)
            {
                MonoBehaviour[] batch = s_startQueue.ToArray();
                s_startQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.m_started || !mb.m_live)
                    {
                        continue;
                    }
                    mb.m_started = true;
                    Messages.Send(mb, Message.Start);
                }
            }
        }

        private static void Broadcast(Message message, bool value)
        {
            foreach (MonoBehaviour mb in s_live.ToArray())
            {
                if (mb.m_live)
                {
                    Messages.Send(mb, message, value);
                }
            }
        }
        #endregion

        #region Destroy
        internal static void QueueDestroy(Object obj, float delay)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, double>(obj, s_time + delay));
        }

        private static void RunDueDestroys()
        {
            var due = new List<Object>();
            for (int i = 0; i < s_destroyQueue.Count; i++)
            {
                if (s_destroyQueue[i].Value <= s_time + 1e-6)
                {
                    due.Add(s_destroyQueue[i].Key);
                    s_destroyQueue.RemoveAt(i);
                    i--;
                }
            }
            foreach (Object obj in due)
            {
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if ((!(go is null) && go.IsAsset) || (!(component is null) && component.gameObject.IsAsset))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (!(go is null))
            {
                DestroyGameObject(go);
            }
            else if (component is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
            }
            else if (!(component is null))
            {
                DestroyComponent(component);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            var objects = new List<GameObject>(root.transform.Subtree());
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.m_live)
                    {
                        mb.m_live = false;
                        Unlist(mb);
                        Messages.Send(mb, Message.OnDisable);
                    }
                }
            }
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        Coroutines.StopAll(mb);
                        if (mb.m_awoken && !mb.m_destroyed)
                        {
                            Messages.Send(mb, Message.OnDestroy);
                        }
                    }
                }
            }
            if (!root.m_destroyed)
            {
                root.transform.Detach();
            }
            foreach (GameObject go in objects)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components)
                {
                    c.m_destroyed = true;
                }
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.m_live)
                {
                    mb.m_live = false;
                    Unlist(mb);
                    Messages.Send(mb, Message.OnDisable);
                }
                Coroutines.StopAll(mb);
                if (mb.m_awoken)
                {
                    Messages.Send(mb, Message.OnDestroy);
                }
            }
            c.gameObject.m_components.Remove(c);
            c.m_destroyed = true;
        }
        #endregion
    }
}
