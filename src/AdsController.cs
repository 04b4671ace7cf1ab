using System;
using GoogleMobileAds.Api;

/// <summary>
/// The game's rewarded video and interstitial. The first use initialises the ads and requests
/// one of each; a new one is requested after each one closes. Loaded follows the rewarded
/// video's loaded event, and a caller that spends the video clears it.
/// </summary>
public static class AdsController
{
    private const string appId = "YOUR_ADMOB_APP_ID";
    private const string rewardedUnitId = "YOUR_REWARDED_AD_UNIT_ID";
    private const string interstitialUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    private static bool loaded;
    private static RewardBasedVideoAd video;
    private static InterstitialAd interstitial;

    public static bool Loaded
    {
        get { Initialise(); return loaded; }
        set { loaded = value; }
    }

    /// <summary>
    /// Callers add their OnAdRewarded/OnAdClosed handlers just before ShowRewardedAd and remove
    /// them once paid.
    /// </summary>
    public static RewardBasedVideoAd rewardBasedVideoAd
    {
        get { Initialise(); return video; }
    }

    private static void Initialise()
    {
        if (video != null)
            return;
        MobileAds.Initialize(appId);

        video = RewardBasedVideoAd.Instance;
        video.OnAdLoaded += HandleRewardBasedVideoLoaded;
        video.OnAdClosed += HandleRewardBasedVideoClosed;
        RequestRewardBasedVideo();

        RequestInterstitial();
    }

    public static void ShowRewardedAd()
    {
        if (rewardBasedVideoAd.IsLoaded())
        {
            rewardBasedVideoAd.Show();
        }
    }

    public static void ShowInterstitialAd()
    {
        Initialise();
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    private static void RequestRewardBasedVideo()
    {
        video.LoadAd(new AdRequest.Builder().Build(), rewardedUnitId);
    }

    private static void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialUnitId);
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    private static void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        loaded = true;
    }

    private static void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        loaded = false;
        RequestRewardBasedVideo();
    }

    private static void HandleInterstitialClosed(object sender, EventArgs args)
    {
        interstitial.Destroy();
        RequestInterstitial();
    }
}
