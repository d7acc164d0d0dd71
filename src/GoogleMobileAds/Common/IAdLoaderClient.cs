using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    // Interface for IAdLoader clients to be constructed in request to GoogleMobileAds.Api.IAdLoader.Builder.
    public interface IAdLoaderClient
    {
        /// <summary>
        /// LoadAd reports its result through these events: either a failure or a loaded custom
        /// native template ad.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}
