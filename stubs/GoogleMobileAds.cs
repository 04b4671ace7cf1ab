// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): a rewarded video and an interstitial.
// A requested ad loads at once (OnAdLoaded). A shown rewarded video plays to the end: OnAdRewarded with
// the Reward, then OnAdClosed; after StandInAds.CloseNextEarly() the next one is closed before its reward.
// A shown interstitial opens and closes. Showing an ad that is not loaded does nothing. The rewarded video
// is one object for the app's run, as the SDK's: Host.Reset, a new start, makes a new one.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { StandInAds.AppId = appId; }
    }

    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance = new RewardBasedVideoAd();
        public static RewardBasedVideoAd Instance { get { return instance; } }

        internal bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        RewardBasedVideoAd() { }

        static RewardBasedVideoAd()
        {
            UnityEngine.Host.OnReset += () => instance = new RewardBasedVideoAd();
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            StandInAds.RewardedShown++;
            if (StandInAds.closeEarly) StandInAds.closeEarly = false;
            else OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            StandInAds.InterstitialsShown++;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() { loaded = false; }
    }

    /// <summary>Host side of the ads stand-in (tests only). Cleared by Host.Reset.</summary>
    public static class StandInAds
    {
        public static string AppId;
        public static int RewardedShown;
        public static int InterstitialsShown;
        internal static bool closeEarly;

        /// <summary>The user closes the next rewarded video before it has played to the end.</summary>
        public static void CloseNextEarly() { closeEarly = true; }

        static StandInAds()
        {
            UnityEngine.Host.OnReset += () =>
            {
                AppId = null;
                RewardedShown = 0;
                InterstitialsShown = 0;
                closeEarly = false;
            };
        }
    }
}
