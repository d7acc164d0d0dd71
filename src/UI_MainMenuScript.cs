/*
 * Drives the main menu: it fills in record labels from PlayerPrefs, switches between the home,
 * menu, mode selection, info, instructions, leaderboard and exit panels, and starts a game mode by
 * scene index. Escape is routed to whichever back action fits the panel that is open. The
 * leaderboard reads ranked keys of the form rank + "HScore" + mode for scores and rank +
 * "HScoreName" + mode for names. Every button handler plays the click sound through the sound
 * manager singleton first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_MainMenuScript : MonoBehaviour {

    //References to buttonSounds
    public AudioClip click;

    //References to recordsText/leaderboards
    [Header("RecordText")]
    public Text classicModeRecordText;
    public Text arcadeModeRecordText;
	public Text timeModeRecordText;
    public Text pipelineModeRecordText;
    public Text oneCutModeRecordText;

    //Panels
    [Header("Panels")]
    public GameObject exitPanel;
    public GameObject infoPanel;
    public GameObject leaderboardPanel;
    public GameObject instructionsPanel;
    public GameObject homePanel;
    public GameObject menuPanel;
    public GameObject levelSelectionPanel;

    //Leaderboards
    [Header("Leaderboard")]
    public Text leaderboardTextClassic;
    public Text leaderboardTextTime;
    public Text leaderboardTextArcade;
    public Text leaderboardTextPipeline;
    public Text leaderboardTextOneCut;

    // Use this for initialization
    void Start () {

        // Rank-1 leaderboard keys are used as the record; a key that is missing reads as 0, so a
        // new player sees "RECORD: 0".
        classicModeRecordText.text = "RECORD: " + PlayerPrefs.GetInt ("1HScoreClassic").ToString();
        timeModeRecordText.text = "RECORD: " + PlayerPrefs.GetInt("1HScoreTimeAttack").ToString();
        arcadeModeRecordText.text = "RECORD: " + PlayerPrefs.GetInt("1HScoreArcade").ToString();
        // The OneCut score is stored as a float, unlike the other modes, so it must be read with
        // GetFloat.
        oneCutModeRecordText.text = "RECORD: " + PlayerPrefs.GetFloat("1HScoreOneCut").ToString();
        pipelineModeRecordText.text = "RECORD: "+ PlayerPrefs.GetInt("1HScorePipeline").ToString();
	}

    private void Update()
    {
        // Escape checks run in priority order: an open exit dialog closes first, then info,
        // instructions or leaderboard go back to the menu, then mode selection or menu go home,
        // and otherwise the exit dialog opens.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (exitPanel.activeSelf == true)
                OnNoButtonPressedExit();
            else if (infoPanel.activeSelf == true || instructionsPanel.activeSelf == true || leaderboardPanel.activeSelf == true)
                OnBackButtonClicked();
            else if (levelSelectionPanel.activeSelf == true || menuPanel.activeSelf == true)
                OnHomeButtonPressed();
            else
                OnExitButtonPressed();
        }
    }

    //Called from all gamemode buttons to start the game
    public void OnGameModeButtonPressed(int gameMode)
    {
        SoundManagerScript.instance.PlaySound(click);
        // Saves the chosen mode so the scene that loads next can read it.
        PlayerPrefs.SetInt("GameMode", gameMode);
        // The scene is picked by offset from the current scene, for example menu at build index 1
        // with gameMode 2 loads scene 3, so build order must match the mode numbers.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex+gameMode);
    }

    //Called before exiting the game
    public void OnExitButtonPressed()
    {
        SoundManagerScript.instance.PlaySound(click);
        exitPanel.SetActive(true);
    }

    public void OnYesButtonPressedExit()
    {
        SoundManagerScript.instance.PlaySound(click);
        // Releases the ads before the app quits.
        AdvertisementsManager.instance.DestroyInterstitials();
        Application.Quit();
    }

    public void OnNoButtonPressedExit()
    {
        SoundManagerScript.instance.PlaySound(click);
        exitPanel.SetActive(false);
    }

    //Called if home button is pressed
    public void OnHomeButtonPressed()
    {
        SoundManagerScript.instance.PlaySound(click);
        // Hides both panels that are reached from home, whichever one is open.
        levelSelectionPanel.SetActive(false);
        menuPanel.SetActive(false);
        homePanel.SetActive(true);
    }

    public void OnBackButtonClicked()
    {
        SoundManagerScript.instance.PlaySound(click);
        // Closes all three subpanels, since Escape routes here from any of them.
        instructionsPanel.SetActive(false);
        infoPanel.SetActive(false);
        leaderboardPanel.SetActive(false);
        menuPanel.SetActive(true);
    }

    //Called if leaderboard button is pressed
    public void OnLeaderboardButtonPressed()
    {
        SoundManagerScript.instance.PlaySound(click);
        leaderboardPanel.SetActive(true);
        // Assigning with = resets the text, so opening the board again rebuilds it instead of
        // appending duplicates.
        leaderboardTextClassic.text = "Classic High Scores" + '\n' + '\n';
        // Ranks 1 to 10; for example i = 3 reads "3HScoreNameClassic" and "3HScoreClassic", and a
        // missing name shows as empty with a score of 0.
        for ( int i = 1; i < 11; i++) {
            leaderboardTextClassic.text += i + ". " + PlayerPrefs.GetString(i + "HScoreNameClassic") + "  ----------  " + PlayerPrefs.GetInt(i + "HScoreClassic") + '\n';
        }

        leaderboardTextTime.text = "Time High Scores" + '\n' + '\n';
        for ( int i = 1; i < 11; i++)
        {
            leaderboardTextTime.text += i + ". " + PlayerPrefs.GetString(i + "HScoreNameTimeAttack") + "  ----------  " + PlayerPrefs.GetInt(i + "HScoreTimeAttack") + '\n';
        }

        leaderboardTextArcade.text = "Arcade High Scores" + '\n' + '\n';
        for ( int i = 1; i < 11; i++)
        {
            leaderboardTextArcade.text += i + ". " + PlayerPrefs.GetString(i + "HScoreNameArcade") + "  ----------  " + PlayerPrefs.GetInt(i+ "HScoreArcade") + '\n';
        }

        // The OneCut board is titled "Cut Correct" and again reads float scores.
        leaderboardTextOneCut.text = "Cut Correct High Scores" + '\n' + '\n';
        for (int i = 1; i < 11; i++)
        {
            leaderboardTextOneCut.text += i + ". " + PlayerPrefs.GetString(i + "HScoreNameOneCut") + "  ----------  " + PlayerPrefs.GetFloat(i + "HScoreOneCut") + '\n';
        }

        // The Pipeline board is titled "Follow Line".
        leaderboardTextPipeline.text = "Follow Line High Scores" + '\n' + '\n';
        for (int i = 1; i < 11; i++)
        {
            leaderboardTextPipeline.text += i + ". " + PlayerPrefs.GetString(i + "HScoreNamePipeline") + "  ----------  " + PlayerPrefs.GetInt(i + "HScorePipeline") + '\n';
        }

    }

    //Called when the info button is pressed
    public void OnInfoButtonPressed()
    {
        SoundManagerScript.instance.PlaySound(click);
        menuPanel.SetActive(false);
        infoPanel.SetActive(true);
    }

    //Called when instructions button is pressed
    public void OnInstructionsButtonClicked()
    {
        SoundManagerScript.instance.PlaySound(click);
        menuPanel.SetActive(false);
        instructionsPanel.SetActive(true);
    }

    //Called when menu button is clicked
    public void OnMenuButtonClicked()
    {
        SoundManagerScript.instance.PlaySound(click);
        homePanel.SetActive(false);
        menuPanel.SetActive(true);
    }

    //Called when choose mode button is clicked
    public void OnChooseModeClicked()
    {
        SoundManagerScript.instance.PlaySound(click);
        homePanel.SetActive(false);
        levelSelectionPanel.SetActive(true);
    }

    //Called when one of the leaderboards buttons is pressed
    public void ShowHighScores(int buttonPressed)
    {
        SoundManagerScript.instance.PlaySound(click);
        // Shows exactly one leaderboard text: 1 Classic, 2 Time, 3 Arcade, 4 OneCut, 5 Pipeline;
        // any other value matches no case and leaves visibility unchanged.
        switch (buttonPressed)
        {
            case 1: //Classic mode
                leaderboardTextClassic.gameObject.SetActive(true);
                leaderboardTextTime.gameObject.SetActive(false);
                leaderboardTextArcade.gameObject.SetActive(false);
                leaderboardTextOneCut.gameObject.SetActive(false);
                leaderboardTextPipeline.gameObject.SetActive(false);
                break;
            case 2: //Time Mode
                leaderboardTextClassic.gameObject.SetActive(false);
                leaderboardTextTime.gameObject.SetActive(true);
                leaderboardTextArcade.gameObject.SetActive(false);
                leaderboardTextOneCut.gameObject.SetActive(false);
                leaderboardTextPipeline.gameObject.SetActive(false);
                break;
            case 3: //Arcade Mode
                leaderboardTextClassic.gameObject.SetActive(false);
                leaderboardTextTime.gameObject.SetActive(false);
                leaderboardTextArcade.gameObject.SetActive(true);
                leaderboardTextOneCut.gameObject.SetActive(false);
                leaderboardTextPipeline.gameObject.SetActive(false);
                break;
            case 4:
                leaderboardTextClassic.gameObject.SetActive(false);
                leaderboardTextTime.gameObject.SetActive(false);
                leaderboardTextArcade.gameObject.SetActive(false);
                leaderboardTextOneCut.gameObject.SetActive(true);
                leaderboardTextPipeline.gameObject.SetActive(false);
                break;
            case 5:
                leaderboardTextClassic.gameObject.SetActive(false);
                leaderboardTextTime.gameObject.SetActive(false);
                leaderboardTextArcade.gameObject.SetActive(false);
                leaderboardTextOneCut.gameObject.SetActive(false);
                leaderboardTextPipeline.gameObject.SetActive(true);
                break;
        }
    }
}
