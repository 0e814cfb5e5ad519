// Stand-in for the AdMob plug-in (GoogleMobileAds.Api): only the members that AdsManager calls. No ad service is
// reached and nothing is shown: each call logs what it does. Every load succeeds, unless a test sets AdRequest.noFill.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public static bool noFill;

        public class Builder
        {
            /// <summary>
            /// The device id is dropped, unlike the AdMob plug-in, which registers it as a test
            /// device.
            /// </summary>
            public Builder AddTestDevice(string deviceId) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class Reward : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class BannerView
    {
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.position = position; }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("banner requested at " + position);
            if (!AdRequest.noFill)
                Show();
        }

        public void Show() => Debug.Log("banner shown");
        public void Hide() => Debug.Log("banner hidden");
        public void Destroy() => Debug.Log("banner destroyed");
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            loaded = !AdRequest.noFill;
            Debug.Log(loaded ? "interstitial loaded" : "interstitial: no fill");
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            Debug.Log("interstitial shown");
        }

        public void Destroy()
        {
            loaded = false;
            Debug.Log("interstitial destroyed");
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        bool loaded;

        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        public bool IsLoaded() => loaded;

        /// <summary>
        /// The load answers within this call and raises its event at once, unlike the AdMob
        /// plug-in, which loads in the background and raises the events later.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = !AdRequest.noFill;
            Debug.Log(loaded ? "rewarded video loaded" : "rewarded video: no fill");
            if (loaded)
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        // A shown video is watched to its end: opened, started, rewarded, closed.
        public void Show()
        {
            loaded = false;
            Debug.Log("rewarded video shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
