// Stand-in for Unity Ads' Advertisement (ad service): supported, ready in every zone a load time (1.5 s of real time,
// Time.realtimeSinceStartup) after Initialize, as it fetches an ad; Show plays a blank ad and reports Finished through
// the options' resultCallback (Failed before it is ready).
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        private const float LoadTime = 1.5f;
        private static float readyAt = float.MaxValue;

        public static bool isSupported
        {
            get { return true; }
        }

        public static bool allowPrecache { get; set; }

        public static void Initialize(string appId, bool testMode)
        {
            readyAt = Time.realtimeSinceStartup + LoadTime;
        }

        public static bool isReady(string zoneId)
        {
            return Time.realtimeSinceStartup >= readyAt;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            bool ready = isReady(zoneId);
            if (ready) Debug.Log("Unity Ads zone " + zoneId + ": a blank ad is shown");
            options.resultCallback(ready ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
