// Stand-in for the Google Mobile Ads plug-in's InterstitialAd (ad service): loading always succeeds
// and raises AdLoaded; Show plays a blank ad, raising AdOpened, then AdClosing and AdClosed. A loaded ad is shown once:
// a second Show does nothing until the next LoadAd. Destroy releases the ad.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosing;
        public event EventHandler<EventArgs> AdClosed;
        public event EventHandler<EventArgs> AdLeftApplication;

        private readonly string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Raise(AdLoaded);
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Debug.Log("Interstitial ad " + adUnitId + ": a blank ad is shown");
            Raise(AdOpened);
            Raise(AdClosing);
            Raise(AdClosed);
        }

        public void Destroy()
        {
            loaded = false;
        }

        private void Raise(EventHandler<EventArgs> handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
