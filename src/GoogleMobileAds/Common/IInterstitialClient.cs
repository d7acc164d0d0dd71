using System;
namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    // Interface for Interstitial clients to be
    // constructed in Interstitial and call native request code.
    public interface IInterstitialClient
    {
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdOpening;
        event EventHandler<EventArgs> OnAdClosed;
        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Takes the ad unit ID. IsLoaded tells whether ShowInterstitial has an ad ready, and
        /// callers check it before showing.
        /// </summary>
        void CreateInterstitialAd(string adUnitId);

        void LoadAd(AdRequest request);

        bool IsLoaded();

        void ShowInterstitial();

        void DestroyInterstitial();
    }
}
