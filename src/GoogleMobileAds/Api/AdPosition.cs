/*
 * Provides the screen anchor choices for a banner, passed with the ad unit and size when a banner
 * client creates its view.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Ad position passed to the CreateBannerView constructor to set the initial
    /// position of banner.
    /// <see cref="GoogleMobileAds.Api.BannerView"/>
    /// </summary>
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
