using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface for Mobile Ad Platform clients.
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Takes the app ID, which differs from the per-ad unit IDs passed to the individual ad
        /// clients.
        /// </summary>
        void Initialize(string appId);
    }
}
