// Stand-in for the mobile ads plug-in (GoogleMobileAds.Api): banner and interstitial ads. No ad
// service is called: a load succeeds while the network is up and fails while it is down, and
// what the ads do is recorded with Host.Record ("admob ...").
using System;
using UnityEngine;

// Opening, closing and leaving through a banner, and leaving through an interstitial, follow the
// player's taps on the ad itself, which never happen here.
#pragma warning disable CS0067

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Host.Record("admob init");
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Top
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// A banner: LoadAd shows it once loaded; Hide, Show and Destroy are recorded.
    /// </summary>
    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            if (Application.Reachable)
            {
                Host.Record("admob banner loaded " + position.ToString().ToLowerInvariant());
                if (OnAdLoaded != null)
                    OnAdLoaded(this, EventArgs.Empty);
            }
            else
            {
                Host.Record("admob banner failed");
                if (OnAdFailedToLoad != null)
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "Network Error" });
            }
        }

        public void Show()
        {
            Host.Record("admob banner shown");
        }

        public void Hide()
        {
            Host.Record("admob banner hidden");
        }

        public void Destroy()
        {
            Host.Record("admob banner destroyed");
        }
    }

    /// <summary>
    /// A full-screen ad: loaded while online; Show opens and closes it (the viewer closes it at once);
    /// Destroy is recorded.
    /// </summary>
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = Application.Reachable;
            if (loaded)
            {
                Host.Record("admob interstitial loaded");
                if (OnAdLoaded != null)
                    OnAdLoaded(this, EventArgs.Empty);
            }
            else
            {
                Host.Record("admob interstitial failed");
                if (OnAdFailedToLoad != null)
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "Network Error" });
            }
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Host.Record("admob interstitial shown");
            if (OnAdOpening != null)
                OnAdOpening(this, EventArgs.Empty);
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
            Host.Record("admob interstitial destroyed");
        }
    }
}
