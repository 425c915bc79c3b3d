/*
 * Declares the notifications a banner's lifecycle raises, from loading or load failure through
 * opening, closing, closed and leaving the app.
 */
namespace GoogleMobileAds.Common
{
    // These methods are invoked by the native Google Mobile Ads SDKs as the
    // BannerView lifecyle events are handled. The methods are invoked on the main
    // UI thread.
    internal interface IAdListener
    {
        void FireAdLoaded();

        void FireAdFailedToLoad(string message);

        void FireAdOpened();

        void FireAdClosing();

        void FireAdClosed();

        void FireAdLeftApplication();
    }
}
