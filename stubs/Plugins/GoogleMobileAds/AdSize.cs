// Stand-in for the Google Mobile Ads plug-in's AdSize (ad service): named by the banner client
// interface in src/GoogleMobileAds; no banner is made here.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
    }
}
