/*
 * A source of rewarded video ads. ADSManager holds one and asks it to load an ad, whether one is
 * ready, and to show it, optionally with a callback for when the player earned the reward.
 */
using System;

public interface IRewardedVideo
{
    void Request();

    bool IsReady();

    void TryShow();

    void TryShow(Action onVideoRewardedCallBack);
}
