// Stand-in for the Unity Ads service (UnityEngine.Advertisements): it initialises, is ready once
// initialised, and records each ad shown. Nothing is fetched or displayed.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool allowPrecache { get; set; }
        public static bool isInitialized { get; private set; }
        /// <summary>How many ads were shown in this run.</summary>
        public static int shownCount { get; private set; }

        public static void Initialize(string appId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool isReady() { return isReady(null); }
        public static bool isReady(string zoneId) { return isInitialized; }

        public static void Show() { Show(null); }
        public static void Show(string zoneId)
        {
            if (isReady(zoneId)) shownCount++;
        }

        /// <summary>The host's side: back to a service that was never initialised.</summary>
        public static void Reset() { isInitialized = false; allowPrecache = false; shownCount = 0; }
    }
}
