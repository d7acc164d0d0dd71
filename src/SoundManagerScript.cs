/*
 * Keeps sound effects and music on or off across sessions. sourceSounds plays effects, and the
 * AudioSource on this object plays music. Each is enabled from an int in PlayerPrefs, where 1
 * means on. Start creates each value as 1 when it is missing, and the two button handlers flip it,
 * save it and show the matching sprite. PlaySound stays silent whenever the effects source is
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManagerScript : MonoBehaviour
{

    public static SoundManagerScript instance;
    public AudioSource sourceSounds;
    private AudioSource sourceMusic;

    public GameObject soundButton;
    public GameObject musicButton;
    public Sprite soundOn;
    public Sprite soundOff;
    public Sprite musicOn;
    public Sprite musicOff;



    void Start()
    {
        // Music must come from an AudioSource on this same object.
        sourceMusic = GetComponent<AudioSource>();
        if (!PlayerPrefs.HasKey("SoundSettings"))
        {
            PlayerPrefs.SetInt("SoundSettings", 1);
        }

        if (!PlayerPrefs.HasKey("MusicSettings"))
        {
            PlayerPrefs.SetInt("MusicSettings", 1);
        }

        // The static instance is set here in Start rather than Awake, so scripts calling PlaySound
        // need this Start to have run first.
        instance = this;
        UpdateAudioButtons();
    }

    public void OnSoundButtonClicked()
    {
        sourceSounds.enabled = !sourceSounds.enabled;
        if (sourceSounds.enabled)
        {
            PlayerPrefs.SetInt("SoundSettings", 1);
            soundButton.GetComponent<Image>().sprite = soundOn;
        }
        else
        {
            PlayerPrefs.SetInt("SoundSettings", 0);
            soundButton.GetComponent<Image>().sprite = soundOff;
        }
    }

    public void OnMusicButtonClicked()
    {
        sourceMusic.enabled = !sourceMusic.enabled;
        if (sourceMusic.enabled)
        {
            PlayerPrefs.SetInt("MusicSettings", 1);
            musicButton.GetComponent<Image>().sprite = musicOn;
        }
        else
        {
            PlayerPrefs.SetInt("MusicSettings", 0);
            musicButton.GetComponent<Image>().sprite = musicOff;
        }
    }

    public void UpdateAudioButtons()
    {
        // Any stored value other than 1 counts as off.
        if (PlayerPrefs.GetInt("SoundSettings") == 1)
        {
            soundButton.GetComponent<Image>().sprite = soundOn;
            sourceSounds.enabled = true;
        }
        else
        {
            soundButton.GetComponent<Image>().sprite = soundOff;
            sourceSounds.enabled = false;
        }

        if (PlayerPrefs.GetInt("MusicSettings") == 1)
        {
            musicButton.GetComponent<Image>().sprite = musicOn;
            sourceMusic.enabled = true;
        }
        else
        {
            musicButton.GetComponent<Image>().sprite = musicOff;
            sourceMusic.enabled = false;
        }
    }

    public void PlaySound(AudioClip newSound)
    {
        if (sourceSounds.enabled)
        {
            sourceSounds.PlayOneShot(newSound);
        }
    }
}
