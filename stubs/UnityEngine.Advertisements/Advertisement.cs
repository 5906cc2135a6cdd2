// Stand-in of the Unity Ads SDK (UnityEngine.Advertisements): every placement is ready; showing an
// ad writes a log line, and on the next frame, as the ad has then played, reports it watched to
// the end (the SDK too calls back once the ad is over, through a hidden object of its own).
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
        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Unity Ads: ad shown, placement " + (placementId ?? "(default)"));
            if (showOptions != null && showOptions.resultCallback != null)
            {
                Action<ShowResult> callback = showOptions.resultCallback;
                AdsCallbackExecutor.ExecuteInUpdate(() => callback(ShowResult.Finished));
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
