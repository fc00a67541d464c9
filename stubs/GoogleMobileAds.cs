// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): the ad service, which can't
// be had here. Ads "load" at once, and showing one prints it; a shown ad is closed as a user would.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public List<string> TestDevices { get; } = new List<string>();

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId)
            {
                request.TestDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build() => request;
        }
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class BannerView
    {
        readonly string adUnitId;
        bool shown;

        /// <summary>
        /// The size and position are ignored in this stub; the plug-in places the banner by them.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) => Console.WriteLine("[ads] banner " + adUnitId + " requested");

        public void Show()
        {
            if (!shown) Console.WriteLine("[ads] banner shown");
            shown = true;
        }

        public void Hide()
        {
            if (shown) Console.WriteLine("[ads] banner hidden");
            shown = false;
        }

        public void Destroy()
        {
            Console.WriteLine("[ads] banner " + adUnitId + " destroyed");
            shown = false;
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdOpening, OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Console.WriteLine("[ads] interstitial " + adUnitId + " requested");
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[ads] interstitial " + adUnitId + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();
        bool loaded;
        public event EventHandler<EventArgs> OnAdOpening, OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;

        /// <summary>
        /// This stub marks the video loaded at once, whereas the plug-in loads asynchronously and
        /// IsLoaded stays false until loading finishes.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            Console.WriteLine("[ads] video " + adUnitId + " requested");
        }

        public bool IsLoaded() => loaded;

        /// <summary>Plays the loaded video to its end: it opens, rewards the user and closes.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[ads] video shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            // The reward here is always 1 "coins", whereas the plug-in reports the type and amount
            // set for the ad unit.
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
