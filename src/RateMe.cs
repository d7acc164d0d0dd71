/*
 * Backs the rate, more-apps, share and privacy-policy buttons. The store picked in the inspector
 * decides which store link is built from the app identifier. Only the Google_Play and Amazon_Store
 * choices have branches. The identifier and company name are read in Start, so the buttons depend
 * on Start having run.
 */
using UnityEngine;

public class RateMe : MonoBehaviour
{
    public enum SelectStore
    {
        Google_Play = 0,
        Amazon_Store = 1,
        App_Store = 2
    }

    public string privacyPolicy;

    private string bundleIdentifier;
    private string emailSubject;
    private string channelName;

    public SelectStore Store;
    /// <summary>
    /// Set in Awake, so other scripts can reach it from their own Start.
    /// </summary>
    public static RateMe instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        bundleIdentifier = Application.identifier;

        channelName = Application.companyName;
    }

    public void OnButton_Rate()
    {
        if (Store == SelectStore.Google_Play)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + bundleIdentifier);
        }
        else if (Store == SelectStore.Amazon_Store)
        {
            Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=" + bundleIdentifier);
        }
    }

    public void OnButton_MoreApps()
    {
        // Spaces become '+' for the query string. The result is stored back, so later calls find
        // no spaces left.
        channelName = channelName.Replace(" ", "+");

        if (Store == SelectStore.Google_Play)
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=" + channelName);
        }
        else if (Store == SelectStore.Amazon_Store)
        {
            Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=" + bundleIdentifier + "&showAll=1");
        }
    }

    public void OnButton_Share()
    {
        string subject = Application.productName;
        string bodyMessage = "";


        if (Store == SelectStore.Google_Play)
        {
            bodyMessage = "https://play.google.com/store/apps/details?id=" + bundleIdentifier;
        }
        else if (Store == SelectStore.Amazon_Store)
        {
            bodyMessage = "http://www.amazon.com/gp/mas/dl/android?p=" + bundleIdentifier;
        }

        // Builds a plain-text send intent with the product name as subject and the store link as
        // text, then starts it from Unity's current activity. This uses Unity's Android Java
        // bridge, so it only works in an Android build.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), bodyMessage);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);
    }

    public void PrivacyPolicy()
    {
        Application.OpenURL(privacyPolicy);
    }
}
