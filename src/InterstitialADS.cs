/*
 * Manages one AdMob interstitial. Request loads a new ad unless one is already loaded, TryShow
 * shows the ad only once it has loaded, and closing the ad destroys it through its OnAdClosed
 * handler.
 */
using GoogleMobileAds.Api;
using System;

public class InterstitialADS {

    private InterstitialAd m_interstitial;

    public InterstitialADS()
    {
    }

    public void Request()
    {
        if (IsLoaded())
            return;

        // An ad still loading, or one that failed to load, is let go before the new one.
        if (m_interstitial != null)
        {
            m_interstitial.OnAdClosed -= OnInterstitialClosed;
            m_interstitial.Destroy();
        }

        string unitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
        m_interstitial = new InterstitialAd(unitId);
        var request = new AdRequest.Builder().Build();
        // The close handler is attached before loading and detached on both release paths, so a
        // released ad keeps no link back to this object.
        m_interstitial.OnAdClosed += OnInterstitialClosed;
        m_interstitial.LoadAd(request);
    }

    public void TryShow()
    {
        if (IsLoaded())
        {
            m_interstitial.Show();
        }
    }

    private void OnInterstitialClosed(object sender, EventArgs args)
    {
        m_interstitial.OnAdClosed -= OnInterstitialClosed;
        m_interstitial.Destroy();
    }

    public bool IsLoaded()
    {
        return m_interstitial != null && m_interstitial.IsLoaded();
    }
}
