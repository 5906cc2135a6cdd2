/*
 * Wraps the shared AdMob rewarded-video instance. Request loads a video and subscribes the load,
 * close and reward handlers only once, guarded by m_isSubscribed. A closed or rewarded video
 * triggers a new Request, so the next video starts loading right away.
 */
using GoogleMobileAds.Api;
using System;

public class RewardedVideoGoogleADS : IRewardedVideo {

    private RewardBasedVideoAd m_rewardVideo;
    private Action OnVideoRewardedCallBack;

    private bool m_isSubscribed = false;
    private bool m_isLoaded = false;

    public RewardedVideoGoogleADS()
    {
    }

    public void Request()
    {
        string unitId = "YOUR_ADMOB_REWARDED_UNIT_ID";
        // Cleared before each load so IsReady stays false until OnAdLoaded fires for this request.
        m_isLoaded = false;
        m_rewardVideo = RewardBasedVideoAd.Instance;
        var request = new AdRequest.Builder().Build();
        m_rewardVideo.LoadAd(request, unitId);
        UnityEngine.Debug.Log("Rewarded Video: Request");
        if (!m_isSubscribed)
        {
            m_rewardVideo.OnAdLoaded += (sender, args) =>
            {
                UnityEngine.Debug.Log("Rewarded Video: Loaded");
                m_isLoaded = true;
            };
            m_rewardVideo.OnAdClosed += (sender, args) =>
            {
                UnityEngine.Debug.Log("Rewarded Video: Closed");
                Request();
            };
            m_rewardVideo.OnAdRewarded += (sender, args) =>
            {
                UnityEngine.Debug.Log("Rewarded Video: Rewarded");
                OnVideoRewarded();
            };

            m_isSubscribed = true;
        }
    }

    public void TryShow()
    {
        if (IsReady())
        {
            m_rewardVideo.Show();
        }
    }

    public void TryShow (Action callback)
    {
        // The callback is replaced even when no video is ready, so a later reward runs the most
        // recently passed callback.
        OnVideoRewardedCallBack = callback;
        TryShow();
    }

    public bool IsReady()
    {
        return m_rewardVideo != null && m_isLoaded;
    }

    public void OnVideoRewarded()
    {
        OnVideoRewardedCallBack.SafeInvoke();
        // Clearing the callback after it runs means each callback serves only one reward.
        OnVideoRewardedCallBack = null;
        Request();
    }
}
