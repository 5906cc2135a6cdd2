// Stand-in of the Unity engine: UnityEngine.SceneManagement. The host registers each scene's name,
// build index and builder; a load happens at the end of the frame: objects not kept by
// DontDestroyOnLoad are destroyed, the builder runs, Awake/OnEnable reach the new objects, then
// sceneLoaded fires.
#region __ USINGS __
using System;
using System.Collections.Generic;
using UnityEngine.Events;
#endregion // USINGS

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        private sealed class Entry
        {
            internal string m_name;
            internal int m_buildIndex;
            internal Action m_build;
        }

        private static readonly List<Entry> s_scenes = new List<Entry>();
        private static Scene s_active = new Scene("", -1);
        private static Entry s_pending;
        private static readonly List<AsyncOperation> s_pendingOps = new List<AsyncOperation>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Host API: a scene that LoadScene can reach by name or build index.</summary>
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            s_scenes.RemoveAll(e => e.m_name == name || e.m_buildIndex == buildIndex);
            s_scenes.Add(new Entry { m_name = name, m_buildIndex = buildIndex, m_build = build });
        }

        public static Scene GetActiveScene()
        {
            return s_active;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Request(s_scenes.Find(e => e.m_buildIndex == sceneBuildIndex), "build index " + sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            Request(s_scenes.Find(e => e.m_name == sceneName), "'" + sceneName + "'");
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            // The load still runs at the end of this frame, just as with LoadScene, and the
            // returned operation's isDone turns true then; Unity may spread an async load over
            // later frames and reports progress along the way.
            return PendingOperation();
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return PendingOperation();
        }

        private static AsyncOperation PendingOperation()
        {
            AsyncOperation op = new AsyncOperation();
            if (s_pending == null)
            {
                return null;
            }
            s_pendingOps.Add(op);
            return op;
        }

        private static void Request(Entry entry, string what)
        {
            if (entry == null)
            {
                Debug.LogError("Scene " + what + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_pending = entry;
        }

        /// <summary>Called by the player at the end of the frame.</summary>
        internal static void RunPendingLoad()
        {
            if (s_pending == null)
            {
                return;
            }
            Entry entry = s_pending;
            var ops = new List<AsyncOperation>(s_pendingOps);
            s_pending = null;
            s_pendingOps.Clear();

            Player.DestroySceneObjects();
            s_active = new Scene(entry.m_name, entry.m_buildIndex);
            Player.s_deferLifecycle = true;
            try
            {
                entry.m_build?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                Player.s_deferLifecycle = false;
            }
            Player.WakeAll();
            foreach (AsyncOperation op in ops)
            {
                op.isDone = true;
            }
            if (sceneLoaded != null)
            {
                foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
                {
                    try
                    {
                        handler(s_active, LoadSceneMode.Single);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        internal static void ResetState()
        {
            s_pending = null;
            s_pendingOps.Clear();
            s_active = new Scene("", -1);
        }
    }
}
