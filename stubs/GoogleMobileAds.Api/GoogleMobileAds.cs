// Stand-in for the Google Mobile Ads (AdMob) Unity plugin (GoogleMobileAds.Api): requests are taken, but no ad ever loads.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6,
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize SmartBanner = new AdSize(-1, -2);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    public class AdRequest
    {
        private AdRequest(Builder builder) { TestDevices = new List<string>(builder.m_TestDevices); }

        public List<string> TestDevices { get; private set; }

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

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>No ad is ever served, so neither OnAdLoaded nor OnAdFailedToLoad is raised.</summary>
        public void LoadAd(AdRequest request) { }

        public void Show() { }

        public void Hide() { }

        public void Destroy() { }
    }

    public class InterstitialAd
    {
        public InterstitialAd(string adUnitId) { }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        /// <summary>No ad is ever served; the request stays pending and IsLoaded stays false.</summary>
        public void LoadAd(AdRequest request) { }

        public bool IsLoaded() { return false; }

        public void Show() { }

        public void Destroy() { }
    }
}
