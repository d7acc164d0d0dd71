/*
 * Runs the in-game HUD and menus for every game mode. The mode number read from PlayerPrefs in
 * Start picks which widgets UpdateUI shows. Game scripts push scores through SetStats,
 * SetStatsOneCut or SetStatsPipeline and show upcoming targets through UpdateCombo. Pause, home
 * and restart handlers change Time.timeScale along with the panels, and the Escape key walks the
 * open panels in a fixed order. The leaderboard panel lists ten stored names and scores for the
 * current mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_InGameScript : MonoBehaviour
{
    [Header("Panels")]
    public GameObject gameOverPanel;
    public GameObject pausePanel;
    public GameObject leaderboardPanel;
    public GameObject quitPanel;

    [Header("Audio")]
    public AudioClip click;

    [Header("UITexts")]
    public Text leaderboardText;
    public Text timerText;
    public Text record;
    public Text currentScoreText;
    public InputField input;

    public GameObject lifesUI;
    public GameObject[] skulls;

    [Header("Buttons")]
    public GameObject pauseButton;

    public static UI_InGameScript instance;
    private int gameMode;
    public Sprite[] arrayOfSprites;
    public GameObject[] candyIcon;
    private Sprite comboSprite;
    private int restartCounter;

    [HideInInspector]
    public float startTimer;

    void Start()
    {
        instance = this;
        gameMode = PlayerPrefs.GetInt("GameMode");
        startTimer = Time.time;
        UpdateUI(gameMode);
    }

    /// <summary>
    /// Escape closes the topmost open item in this order: leaderboard, pause panel, game-over panel
    /// (going home), then quit prompt. With none of them open, it pauses.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (leaderboardPanel.activeSelf)
            {
                OnBackButtonClickedLeaderboard();
            }
            else if (pausePanel.activeSelf)
            {
                OnResumeButtonClicked();
            }
            else if (gameOverPanel.activeSelf && !leaderboardPanel.activeSelf)
            {
                OnHomeButtonClicked();
            }
            else if (quitPanel.activeSelf)
            {
                OnQuitButtonNoClicked();
            }
            else
            {
                OnPauseButtonClicked();
            }
        }
    }

    public void SetStats(int newScore, int newRecord, int newTime, int newLifes)
    {
        // A positive time is shown on the timer. Otherwise, in mode 1, the lives count drives the
        // skulls instead.
        if (newTime > 0)
        {
            timerText.text = newTime.ToString();
        }
        else
        {
            if (gameMode == 1)
            {
                // The number of skulls shown is three minus the lives left, so one life shows the
                // first two. Values outside 0 to 3 leave the skulls as they were.
                switch (newLifes)
                {
                    case 0:
                        skulls[0].SetActive(true);
                        skulls[1].SetActive(true);
                        skulls[2].SetActive(true);
                        break;
                    case 1:
                        skulls[0].SetActive(true);
                        skulls[1].SetActive(true);
                        skulls[2].SetActive(false);
                        break;
                    case 2:
                        skulls[0].SetActive(true);
                        skulls[1].SetActive(false);
                        skulls[2].SetActive(false);
                        break;
                    case 3:
                        skulls[0].SetActive(false);
                        skulls[1].SetActive(false);
                        skulls[2].SetActive(false);
                        break;
                }
            }

        }
        currentScoreText.text = newScore.ToString();
        record.text = newRecord.ToString();


    }

    /// <summary>
    /// Scores here are floats shown as stage numbers, so 3 becomes "STAGE 3". A time of 0 or below
    /// hides the timer.
    /// </summary>
    public void SetStatsOneCut(float newScore, float newRecord, int newTime)
    {
        if (newTime > 0)
        {
            timerText.text = newTime.ToString();
        }
        else
        {
            timerText.gameObject.SetActive(false);
        }
        currentScoreText.text = "STAGE " + newScore.ToString();
        record.text = "STAGE " + newRecord.ToString();
    }

    public void SetStatsPipeline(int newScore, int newRecord)
    {
        currentScoreText.text = newScore.ToString();
        record.text = newRecord.ToString();
    }

    public void OnPauseButtonClicked()
    {
        SoundManagerScript.instance.PlaySound(click);
        pausePanel.SetActive(true);
        // A zero time scale freezes scaled time and physics, and Knife ignores touches while it is
        // zero.
        Time.timeScale = 0;
    }

    public void OnResumeButtonClicked()
    {
        SoundManagerScript.instance.PlaySound(click);
        Time.timeScale = 1;
        pausePanel.SetActive(false);
    }

    public void OnBackButtonClickedLeaderboard()
    {
        SoundManagerScript.instance.PlaySound(click);
        leaderboardPanel.SetActive(false);
    }

    /// <summary>
    /// Each combo entry fills the icon slot of the same index, so candyIcon needs at least
    /// combo.Length slots. A null entry hides its slot. Otherwise the first of the first six
    /// sprites whose name equals the entry is shown, and with no match the sprite created before
    /// the search is used.
    /// </summary>
    public void UpdateCombo(string[] combo)
    {
        for (int i = 0; i < combo.Length; i++)
        {
            GameObject currentIconObj = candyIcon[i];
            Sprite sprite = new Sprite();
            if (combo[i] != null)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (arrayOfSprites[j].name == combo[i])
                    {
                        sprite = arrayOfSprites[j];
                        break;
                    }
                }
                currentIconObj.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = sprite;
                currentIconObj.SetActive(true);

            }
            else
            {
                currentIconObj.SetActive(false);
            }

        }
      
    }

    public void OnLeaderboardButtonClicked()
    {
        SoundManagerScript.instance.PlaySound(click);
        leaderboardPanel.SetActive(true);

        // Scores sit under PlayerPrefs keys made of the rank and a mode suffix, from
        // "1HScoreClassic" to "10HScoreClassic", with names under the matching "HScoreName" key.
        // Mode 4 stores floats. Any other mode value leaves the text as it was.
        switch (PlayerPrefs.GetInt("GameMode"))
        {
            case 1:
                leaderboardText.text = "Classic High Scores" + "\n\n";
                for (int i = 1; i < 11; i++)
                {
                    leaderboardText.text += i + ". " + PlayerPrefs.GetString(i + "HScoreNameClassic") + "  ----------  " + PlayerPrefs.GetInt(i + "HScoreClassic") + "\n";
                }

                break;
            case 2:
                leaderboardText.text = "Time High Scores" + "\n\n";
                for (int i = 1; i < 11; i++)
                {
                    leaderboardText.text += i + ". " + PlayerPrefs.GetString(i + "HScoreNameTimeAttack") + "  ----------  " + PlayerPrefs.GetInt(i + "HScoreTimeAttack") + "\n";
                }
                break;
            case 3:
                leaderboardText.text = "Arcade High Scores" + "\n\n";
                for (int i = 1; i < 11; i++)
                {
                    leaderboardText.text += i + ". " + PlayerPrefs.GetString(i + "HScoreNameArcade") + "  ----------  " + PlayerPrefs.GetInt(i + "HScoreArcade") + "\n";
                }
                break;
            case 4:
                leaderboardText.text = "Cut Correct High Scores" + "\n\n";
                for (int i = 1; i < 11; i++)
                {
                    leaderboardText.text += i + ". " + PlayerPrefs.GetString(i + "HScoreNameOneCut") + "  ----------  " + PlayerPrefs.GetFloat(i + "HScoreOneCut") + "\n";
                }
                break;
            case 5:
                leaderboardText.text = "Follow Line High Scores" + "\n\n";
                for (int i = 1; i < 11; i++)
                {
                    leaderboardText.text += i + ". " + PlayerPrefs.GetString(i + "HScoreNamePipeline") + "  ----------  " + PlayerPrefs.GetInt(i + "HScorePipeline") + "\n";
                }
                break;
        }
    }

    public string GetInputText()
    {
        return input.text;
    }

    public void OnHomeButtonClicked()
    {
        SoundManagerScript.instance.PlaySound(click);

        // The time scale is global and survives scene loads, so it is put back to 1 before leaving
        // a paused game.
        Time.timeScale = 1;
        SceneManager.LoadScene(1);
    }

    public void OnQuitButtonClicked()
    {
        SoundManagerScript.instance.PlaySound(click);

        quitPanel.SetActive(true);
    }

    public void OnQuitButtonNoClicked()
    {
        SoundManagerScript.instance.PlaySound(click);

        quitPanel.SetActive(false);
    }

    public void OnRestartButtonClicked()
    {
        SoundManagerScript.instance.PlaySound(click);
        Time.timeScale = 1;

        // The count is kept in PlayerPrefs so it survives the reload below. From a stored 2 it
        // reaches 3, the restart interstitial is shown, and the count goes back to 0.
        restartCounter = PlayerPrefs.GetInt("RestartCounter");
        restartCounter++;
        PlayerPrefs.SetInt("RestartCounter", restartCounter);

        if (restartCounter == 3)
        {
            restartCounter = 0;
            PlayerPrefs.SetInt("RestartCounter", restartCounter);
            AdvertisementsManager.instance.ShowGameRestartInterstitial();
        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void GameOver()
    {
        gameOverPanel.SetActive(true);
        // The pause button is hidden while the game-over panel is up.
        pauseButton.SetActive(false);
    }


    public void UpdateUI(int gameMode)
    {
        // Mode 1 shows lives and modes 2 to 4 show the timer. Any other mode, 5 included, shows
        // neither. The parameter hides the gameMode field of the same name.
        switch (gameMode)
        {
            case 1:
                lifesUI.SetActive(true);
                break;
            case 2:
                timerText.gameObject.SetActive(true);
                break;
            case 3:
                timerText.gameObject.SetActive(true);
                break;
            case 4:
                timerText.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Shows or hides the input field whose text GetInputText returns.
    /// </summary>
    public void EnableInput(bool state)
    {
        input.gameObject.SetActive(state);
    }
}
