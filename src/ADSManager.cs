/*
 * Static front for ads: interstitial and rewarded-video requests and show attempts go through two
 * static instances made at type initialization, and interstitial display is gated by
 * User.CanShowInterstitial.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ADSManager
{
    static InterstitialADS s_interstitial = new InterstitialADS();
	static IRewardedVideo s_rewardedVideo = new RewardedVideoUnityADS();

	public static void RequestInterstitial()
	{
		s_interstitial.Request();
    }
	
	public static void TryShowInterstitial()
    {
		if (User.CanShowInterstitial)
			s_interstitial.TryShow();
    }

    public static void RequestRewardVideo()
    {
		// Returns before requesting whenever the held instance is a RewardedVideoUnityADS, which
		// is the type assigned in the field initializer above.
		if(s_rewardedVideo is RewardedVideoUnityADS)
			return;

        s_rewardedVideo.Request();
    }

    public static void TryShowRewardVideo()
    {
        s_rewardedVideo.TryShow();
    }

    public static void TryShowRewardVideo(System.Action onVideoRewardedCallBack)
    {
        s_rewardedVideo.TryShow(onVideoRewardedCallBack);
    }

    public static bool IsRewardVideoReady()
    {
        return s_rewardedVideo.IsReady();
    }
}
