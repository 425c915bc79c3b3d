/*
 * Holds the gender values an ad request may carry, with Unknown at zero.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies a user's gender.
    /// <see cref="GoogleMobileAds.Api.AdRequest"/>
    /// </summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
