// Stand-in for the Google Mobile Ads (AdMob) Unity plugin (GoogleMobileAds.Api): requests are taken, but no ad ever loads.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom = 1,
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();

        private AdSize() { }
    }

    public class AdRequest
    {
        private readonly List<string> m_TestDevices;

        private AdRequest(Builder builder) { m_TestDevices = new List<string>(builder.m_TestDevices); }

        public class Builder
        {
            internal readonly List<string> m_TestDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                m_TestDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build() { return new AdRequest(this); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

#pragma warning disable CS0067 // no ad is ever served, so it is never raised
        public event EventHandler<EventArgs> OnAdLoaded;
#pragma warning restore CS0067

        /// <summary>No ad is ever served, so OnAdLoaded is never raised.</summary>
        public void LoadAd(AdRequest request) { }

        public void Show() { }

        public void Hide() { }
    }

    public class InterstitialAd
    {
        public InterstitialAd(string adUnitId) { }

#pragma warning disable CS0067 // no ad is ever served, so they are never raised
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
#pragma warning restore CS0067

        /// <summary>No ad is ever served; the request stays pending and IsLoaded stays false.</summary>
        public void LoadAd(AdRequest request) { }

        public bool IsLoaded() { return false; }

        public void Show() { }

        public void Destroy() { }
    }
}
