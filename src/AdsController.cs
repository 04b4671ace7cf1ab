using System;
using GoogleMobileAds.Api;

/// <summary>
/// The game's rewarded video and interstitial. The first use initialises the ads and requests
/// one of each; a new one is requested after each one closes. Loaded follows the rewarded
/// video's loaded event, and a caller that spends the video clears it.
/// </summary>
public static class AdsController
{
    // Google's sample ad units.
    private const string appId = "ca-app-pub-3940256099942544~3347511713";
    private const string rewardedUnitId = "ca-app-pub-3940256099942544/5224354917";
    private const string interstitialUnitId = "ca-app-pub-3940256099942544/1033173712";

    public static bool Loaded;

    /// <summary>
    /// Callers add their OnAdRewarded/OnAdClosed handlers just before ShowRewardedAd and remove
    /// them once paid.
    /// </summary>
    public static RewardBasedVideoAd rewardBasedVideoAd;

    private static InterstitialAd interstitial;

    static AdsController()
    {
        MobileAds.Initialize(appId);

        rewardBasedVideoAd = RewardBasedVideoAd.Instance;
        rewardBasedVideoAd.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideoAd.OnAdClosed += HandleRewardBasedVideoClosed;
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
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    private static void RequestRewardBasedVideo()
    {
        rewardBasedVideoAd.LoadAd(new AdRequest.Builder().Build(), rewardedUnitId);
    }

    private static void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialUnitId);
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    private static void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        Loaded = true;
    }

    private static void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        Loaded = false;
        RequestRewardBasedVideo();
    }

    private static void HandleInterstitialClosed(object sender, EventArgs args)
    {
        interstitial.Destroy();
        RequestInterstitial();
    }
}
