/*
 * Keeps one ad manager alive across scenes: at start it requests an AdMob interstitial and sets up
 * the AppLovin SDK. Each public show method tries the AdMob interstitial first and falls back to
 * AppLovin only when AdMob has nothing loaded. Closing an AdMob ad destroys it and requests a new
 * one, so the next show has a fresh ad. Other scripts reach the manager through the static
 * instance, which is only set once Start has run.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdvertisementsManager : MonoBehaviour {

    //References
    public static AdvertisementsManager instance;

    //References to InterstitialsAd from AdMob
    private InterstitialAd adMob_Interstitial_1;

    //Interstitial IDs
    [Header("Interstitials ID")]
    [Header("AdMob")]
    public string AdMobInterstitialID_1;

    // Use this for initialization
    void Start () {

        // Any later manager whose Start runs would overwrite this reference.
        instance = this;
        // Survives scene loads, so an ad loaded on the splash scene can still be shown from later
        // scenes.
        DontDestroyOnLoad(gameObject);

		//Setups the interstitials
        RequestAdmobInterstitial_1();
        InitializeAppLovin();

	}

    //Interstitial_AdMob SDK
    void RequestAdmobInterstitial_1()
    {
        // Each call builds a new ad object, so the close handler destroys the old one before
        // calling here again.
        adMob_Interstitial_1 = new InterstitialAd(AdMobInterstitialID_1);
        AdRequest request = new AdRequest.Builder().Build();
        adMob_Interstitial_1.LoadAd(request);
        // The handler is attached to each new ad object, which keeps the close, destroy and reload
        // cycle going.
        adMob_Interstitial_1.OnAdClosed += AdMob_Insterstitial_1_OnAdClosed;
    }

    bool ShowAdmobInterstitial_1()
    {
        // Returns false when no ad is ready, and the callers then try AppLovin.
        if (adMob_Interstitial_1.IsLoaded())
        {
            adMob_Interstitial_1.Show();
            return true;
        }
        return false;
    }

    void DestroyAdmobInterstitial_1()
    {
        if (adMob_Interstitial_1 != null)
            adMob_Interstitial_1.Destroy();
    }

    void AdMob_Insterstitial_1_OnAdClosed(object sender, System.EventArgs e)
    {
        // Destroy runs before the request, because the request replaces the field and the old ad
        // could not be reached afterwards.
        DestroyAdmobInterstitial_1();
        RequestAdmobInterstitial_1();
    }

    //Interstitial_AppLovin SDK
    void InitializeAppLovin()
    {
        AppLovin.InitializeSdk();
        AppLovin.LoadRewardedInterstitial();
        AppLovin.SetUnityAdListener(this.gameObject.name);
    }

    /// <summary>
    /// The argument goes straight to ShowInterstitial, with "1" from the splash and "2" from
    /// restart; when nothing is preloaded, this call only starts a preload, so a later call may
    /// show an ad.
    /// </summary>
    bool ShowAppLovinInterstitial(string numberOfInterstitial)
    {
        if (AppLovin.HasPreloadedInterstitial())
        {
            AppLovin.ShowInterstitial(numberOfInterstitial);
            return true;
        }
        else
        {
            AppLovin.PreloadInterstitial();
            return false;
        }
    }

    /// <summary>
    /// Releases only the AdMob ad; nothing is done for AppLovin here.
    /// </summary>
    public void DestroyInterstitials()
    {
        DestroyAdmobInterstitial_1();
    }

    //Called when we start the game
    public void ShowSplashInterstitial()
    {
        // The AdMob ad wins when loaded; AppLovin is tried only when it is not.
        if (ShowAdmobInterstitial_1())
        {

        }
        else if (ShowAppLovinInterstitial("1"))
        {

        }
    }

    //Called when we pressed retry button
    public void ShowGameRestartInterstitial()
    {
        if (ShowAdmobInterstitial_1())
        {

        }
        else if (ShowAppLovinInterstitial("2"))
        {
    
        }
    }
}
