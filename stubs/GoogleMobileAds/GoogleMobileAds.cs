// Stand-in of the Google Mobile Ads Unity plugin 3.x (GoogleMobileAds.Api): every ad loads;
// showing one writes a log line and reports it watched to the end. As with the SDK, the rewarded
// video's events come on a later frame (through an executor object, as the plugin has one).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class RewardBasedVideoAd
    {
        private static readonly RewardBasedVideoAd s_instance = new RewardBasedVideoAd();

        private bool m_isLoaded;
        private string m_adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// The ad is loaded on the next frame: OnAdLoaded comes then.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            m_adUnitId = adUnitId;
            MobileAdsEventExecutor.ExecuteInUpdate(() =>
            {
                m_isLoaded = true;
                if (OnAdLoaded != null)
                {
                    OnAdLoaded(this, EventArgs.Empty);
                }
            });
        }

        public void Show()
        {
            if (!m_isLoaded)
            {
                return;
            }

            m_isLoaded = false;
            Debug.Log("Google Mobile Ads: rewarded video shown, unit " + m_adUnitId);
            // Watched to the end by the next frame.
            MobileAdsEventExecutor.ExecuteInUpdate(() =>
            {
                if (OnAdRewarded != null)
                {
                    OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
                }
                if (OnAdClosed != null)
                {
                    OnAdClosed(this, EventArgs.Empty);
                }
            });
        }
    }

    public class InterstitialAd
    {
        private readonly string m_adUnitId;
        private bool m_isLoaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            m_adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            m_isLoaded = true;
        }

        public bool IsLoaded()
        {
            return m_isLoaded;
        }

        public void Show()
        {
            if (!m_isLoaded)
            {
                return;
            }

            m_isLoaded = false;
            Debug.Log("Google Mobile Ads: interstitial shown, unit " + m_adUnitId);
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
            m_isLoaded = false;
        }
    }

    /// <summary>
    /// Runs the SDK's callbacks in a later frame's Update, on a hidden object kept across scenes.
    /// </summary>
    internal class MobileAdsEventExecutor : MonoBehaviour
    {
        private static MobileAdsEventExecutor s_instance;
        private static readonly List<Action> s_queue = new List<Action>();

        internal static void ExecuteInUpdate(Action action)
        {
            if (s_instance == null)
            {
                // Callbacks queued for a destroyed executor belong to a world that is gone.
                s_queue.Clear();
                var go = new GameObject("MobileAdsEventExecutor");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<MobileAdsEventExecutor>();
            }
            s_queue.Add(action);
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
