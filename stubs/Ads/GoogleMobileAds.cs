// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): the types the game uses that
// src/ does not hold. No ad network is reached: a loaded interstitial is always ready, and showing
// it writes "interstitial: AdMob UNIT" and closes it at once.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public void LoadAd(AdRequest request) => loaded = true;

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("interstitial: AdMob " + adUnitId);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        // Releases the ad; nothing is shown until another is loaded.
        public void Destroy()
        {
            loaded = false;
            Console.WriteLine("interstitial released: AdMob " + adUnitId);
        }
    }

    // Plain types for the interfaces in src/GoogleMobileAds/Common.
    public class AdSize { }
    public class AdFailedToLoadEventArgs : EventArgs { }
    public class CustomNativeEventArgs : EventArgs { }
}
