// Stand-in of the Unity Ads SDK (UnityEngine.Advertisements): every placement is ready; showing an
// ad writes a log line, and on the next frame, as the ad has then played, reports it watched to
// the end (the SDK too calls back once the ad is over, through a hidden object of its own). As with
// the SDK, a placement whose ad was shown is not ready until its next ad has loaded.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Game seconds the next ad of a placement takes to load once one is shown.</summary>
        private const float LoadSeconds = 15f;

        public static bool IsReady(string placementId)
        {
            return Time.time >= AdsCallbackExecutor.NextAdLoadedAt(placementId ?? "");
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            bool ready = IsReady(placementId);
            if (ready)
            {
                Debug.Log("Unity Ads: ad shown, placement " + (placementId ?? "(default)"));
                AdsCallbackExecutor.SetNextAdLoadedAt(placementId ?? "", Time.time + LoadSeconds);
            }
            if (showOptions != null && showOptions.resultCallback != null)
            {
                Action<ShowResult> callback = showOptions.resultCallback;
                AdsCallbackExecutor.ExecuteInUpdate(() => callback(ready ? ShowResult.Finished : ShowResult.Failed));
            }
        }
    }

    /// <summary>
    /// Runs the SDK's callbacks in a later frame's Update, on a hidden object kept across scenes.
    /// </summary>
    internal class AdsCallbackExecutor : MonoBehaviour
    {
        private static AdsCallbackExecutor s_instance;
        private static readonly List<Action> s_queue = new List<Action>();

        // Kept on the object, so that a world that is gone takes its loading ads with it.
        private readonly Dictionary<string, float> m_nextAdLoadedAt = new Dictionary<string, float>();

        internal static float NextAdLoadedAt(string placementId)
        {
            float at;
            return s_instance != null && s_instance.m_nextAdLoadedAt.TryGetValue(placementId, out at) ? at : 0f;
        }

        internal static void SetNextAdLoadedAt(string placementId, float time)
        {
            Instance().m_nextAdLoadedAt[placementId] = time;
        }

        internal static void ExecuteInUpdate(Action action)
        {
            Instance();
            s_queue.Add(action);
        }

        private static AdsCallbackExecutor Instance()
        {
            if (s_instance == null)
            {
                // Callbacks queued for a destroyed executor belong to a world that is gone.
                s_queue.Clear();
                var go = new GameObject("UnityAdsCallbackExecutor");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<AdsCallbackExecutor>();
            }
            return s_instance;
        }

        private void Update()
        {
            Action[] due = s_queue.ToArray();
            s_queue.Clear();
            foreach (Action action in due)
            {
                action();
            }
        }
    }
}
