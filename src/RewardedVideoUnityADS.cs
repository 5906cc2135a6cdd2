/*
 * Shows rewarded videos through Unity Ads. TryShow(callback) stores the reward action, and the
 * ad's result handler runs it only when the video finishes. The stored action is cleared after
 * every result, so one view rewards at most once.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class RewardedVideoUnityADS : IRewardedVideo 
{
    /// <summary>
    /// Placement id passed to Advertisement; an empty value is turned into null before use.
    /// </summary>
    private string zoneId = "rewardedVideo";

    private Action OnVideoRewardedCallback;

    public bool IsReady()
    {
        return Advertisement.IsReady(GetZoneID());
    }

    /// <summary>
    /// Does nothing; readiness is checked only through IsReady.
    /// </summary>
    public void Request() { }

    public void TryShow()
    {
        if (IsReady())
        {
            if (string.IsNullOrEmpty(zoneId))
                zoneId = null;

            var options = new ShowOptions();
            // The result arrives asynchronously through HandleShowResult.
            options.resultCallback = HandleShowResult;

            Advertisement.Show(GetZoneID(), options);
        }
    }

    public void TryShow(Action callback)
    {
        // No ad shown, no reward to wait for.
        this.OnVideoRewardedCallback = IsReady() ? callback : null;
        TryShow();
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // Runs and clears the reward before the general clearing below.
                OnVideoRewarded();
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
        // Only a finished video rewards; the callback is used once.
        OnVideoRewardedCallback = null;
    }

	public void OnVideoRewarded()
	{
        Debug.Log("Video completed. User rewarded");
        // Public, so it can also be triggered directly; clearing afterwards keeps a repeated call
        // from rewarding twice.
        DelegateExtensions.SafeInvoke(OnVideoRewardedCallback);
        OnVideoRewardedCallback = null;
	}

    private string GetZoneID()
    {
        return string.IsNullOrEmpty(zoneId) ? null : zoneId;
    }
}
