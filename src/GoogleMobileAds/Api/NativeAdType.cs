namespace GoogleMobileAds.Api {
    /// <summary>
    /// The type of native ad that an <see cref="IAdLoader"/> can load. New native ad
    /// types will both be added and retired as the Mobile Ads SDK evolves.
    /// </summary>
    public enum NativeAdType {
            /// <summary>
            /// The only type here; these ads arrive through OnCustomNativeTemplateAdLoaded.
            /// </summary>
            CustomTemplate
    }
}
