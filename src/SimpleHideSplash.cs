/*
 * Runs the splash screen on a timed coroutine that fades the overlay, shows a loading indicator
 * and then reveals the start button. The button leads to scene 1 after trying to show an
 * interstitial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SimpleHideSplash : MonoBehaviour
{

    public Image overlay;
    public GameObject loading, startButton;

	// Use this for initialization
	void Start () {

        overlay.canvasRenderer.SetAlpha(0.0f);
        StartCoroutine(HideMe());
		
	}

    //Fadeout effect
    public IEnumerator HideMe()
    {
        // Timeline: wait 2.5 s, fade for 0.5 s, show loading for 3 s, so the button appears about
        // 6 s after Start.
        yield return new WaitForSeconds(2.5f);
        overlay.CrossFadeAlpha(1f, 0.5f, false);
        yield return new WaitForSeconds(0.5f);
        loading.SetActive(true);
        yield return new WaitForSeconds(3f);
        loading.SetActive(false);
        startButton.SetActive(true);
    }

    //Called when button is clicked
    public void OnStartButtonClicked()
    {
        // The ad manager is kept across scene loads, so loading the next scene does not tear it
        // down.
        AdvertisementsManager.instance.ShowSplashInterstitial();
        SceneManager.LoadScene(1);
    }
}
