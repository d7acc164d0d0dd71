/*
 * Contract for a platform native express ad backend, with the same life cycle as a banner. A view
 * is created at an anchor or at coordinates, filled by LoadAd, shown or hidden, and destroyed,
 * with results reported through the events.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
    using System;

    // Interface for NativeExpressAdView clients to be constructed in NativeExpressAdView
    // and call native ad request code.
    public interface INativeExpressAdClient {
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdOpening;
        event EventHandler<EventArgs> OnAdClosed;
        event EventHandler<EventArgs> OnAdLeavingApplication;

        void CreateNativeExpressAdView(string adUnitId,
                                       AdSize adSize,
                                       AdPosition position);

        /// <summary>
        /// Uses x, y pixel offsets instead of an AdPosition anchor to place the view.
        /// </summary>
        void CreateNativeExpressAdView(string adUnitId,
                                       AdSize adSize,
                                       int x,
                                       int y);

        void LoadAd(AdRequest request);

        void ShowNativeExpressAdView();

        void HideNativeExpressAdView();

        void DestroyNativeExpressAdView();
    }
}
