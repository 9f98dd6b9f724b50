// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api, GoogleMobileAds.Common): no ad
// network is reached. An interstitial is loaded as soon as it is asked for, and showing it opens
// and closes it at once.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Console.WriteLine("MobileAds initialised: " + appId);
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

    public class InterstitialAd
    {
        bool loaded;

#pragma warning disable CS0067 // no ad network here to load, fail or leave for

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<GoogleMobileAds.Common.AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace GoogleMobileAds.Common
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }
}
