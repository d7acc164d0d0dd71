// Stand-in for the AppLovin plug-in's static class. No ad network is reached: a preload makes an
// interstitial ready, and showing it writes "interstitial: AppLovin PLACEMENT" and uses it up.
using System;

public static class AppLovin
{
    static bool preloaded;

    // A new session has nothing preloaded.
    public static void InitializeSdk() => preloaded = false;

    public static void SetUnityAdListener(string gameObjectName) { }

    public static void LoadRewardedInterstitial() { }

    public static void PreloadInterstitial() => preloaded = true;

    public static bool HasPreloadedInterstitial() => preloaded;

    public static void ShowInterstitial(string placement)
    {
        if (!preloaded) return;
        preloaded = false;
        Console.WriteLine("interstitial: AppLovin " + placement);
    }
}
