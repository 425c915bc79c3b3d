// Stand-in for Unity Ads' Advertisement (ad service): supported, ready in every zone once initialised;
// Show plays a blank ad and reports Finished through the options' resultCallback.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        private static bool initialized;

        public static bool isSupported
        {
            get { return true; }
        }

        public static bool allowPrecache { get; set; }

        public static void Initialize(string appId, bool testMode)
        {
            initialized = true;
        }

        public static bool isReady(string zoneId)
        {
            return initialized;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            Debug.Log("Unity Ads zone " + zoneId + ": a blank ad is shown");
            options.resultCallback(initialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
