// Stand-in for the Google Mobile Ads plug-in's InterstitialAd (ad service): loading always succeeds
// and raises AdLoaded; Show plays a blank ad, raising AdOpened, then AdClosing and AdClosed.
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

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Raise(AdLoaded);
        }

        public void Show()
        {
            Debug.Log("Interstitial ad " + adUnitId + ": a blank ad is shown");
            Raise(AdOpened);
            Raise(AdClosing);
            Raise(AdClosed);
        }

        private void Raise(EventHandler<EventArgs> handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
