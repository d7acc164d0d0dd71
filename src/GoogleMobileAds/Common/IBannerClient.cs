/*
 * Contract for a platform banner backend: create a view at an anchor or at pixel coordinates, load
 * a request into it, then show, hide or destroy it. Load and display outcomes come back through
 * the five events.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    using System;

    // Interface for BannerView clients to be constructed in BannerView
    // and call native ad request code.
    public interface IBannerClient
    {
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdOpening;
        event EventHandler<EventArgs> OnAdClosed;
        event EventHandler<EventArgs> OnAdLeavingApplication;

        void CreateBannerView(string adUnitId,
                                       AdSize adSize,
                                       AdPosition position);

        /// <summary>
        /// Places the banner at pixel offsets x, y instead of a named AdPosition anchor.
        /// </summary>
        void CreateBannerView(string adUnitId,
                                    AdSize adSize,
                                    int x,
                                    int y);

        void LoadAd(AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        void DestroyBannerView();
    }
}
