// Stand-in for the Google Mobile Ads plug-in's AdRequest (ad service): a request carrying nothing,
// made with AdRequest.Builder.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
