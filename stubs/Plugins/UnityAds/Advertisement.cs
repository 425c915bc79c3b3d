// Stand-in for Unity Ads' Advertisement (ad service): supported, ready in every zone a second (of game time) after it
// is initialised, as an ad takes a moment to load;
// Show plays a blank ad and reports Finished through the options' resultCallback.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        private static bool initialized;
        private static float readyAt;

        public static bool isSupported
        {
            get { return true; }
        }

        public static bool allowPrecache { get; set; }

        public static void Initialize(string appId, bool testMode)
        {
            initialized = true;
            readyAt = Time.realtimeSinceStartup + 1f;
        }

        public static bool isReady(string zoneId)
        {
            return initialized && Time.realtimeSinceStartup >= readyAt;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            Debug.Log("Unity Ads zone " + zoneId + ": a blank ad is shown");
            options.resultCallback(initialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
