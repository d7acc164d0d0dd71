/*
 * Runs a game mode where objects must be sliced in the order of a combo list from
 * GeneratorPipeline, which GenerateIcons shows as a row of moving icons. Start loads the saved
 * record and keeps both generators off. Update counts down and starts them on GO. From then on,
 * each frame it checks the knife's sliced object against the list's first entry, scores a match
 * and advances both the list and the icons. Combos, records and game over share state in the
 * private fields, and the game-over path saves the record and offers a leaderboard entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameLogicPipeline : MonoBehaviour {

    public enum GameTypes { Classic, TimeAttack, Arcade, OneCut, Pipeline };

    public GameTypes gameType;

    /// <summary>
    /// Pairs an object's name with its cost; only a cost above zero scores and advances the
    /// pipeline, and any other cost breaks the combo.
    /// </summary>
    [System.Serializable]
    public class objectCost
    {
        public string name;
        public int cost;
    }

    [Header ("UIText")]
    public Text comboText;
    public Text gameOverText;
    public Text additionalText;

    [Header ("Objects")]
    public objectCost[] objectsTypes;

    [Header("External Scripts")]
    public GenerateIcons generateIcons;
    public GeneratorPipeline generatorPipeline;
    public UI_InGameScript uiscript;

    [Header("Variables")]
    public int countDownDelay;
    public int gameOverDelay;
    public int speedUpTimer = 1;
    public int comboMinSlicesNum;
    public float comboTresholdTime;
    public int comboCost;

    [Header("Audio")]
    public AudioClip comboSound;
    public AudioClip startSound;
    public AudioClip swoshSound;
    public AudioClip gameOverSound;

    private int score;
    private bool gameOver;
    private int comboSlicesCounter;
    private float comboTimer;
    private float countDownTime;
    private float oldCountDownTime;
    private int currentRecord;
    private string recordKey;
    private bool recordBeaten;
    private Knife knife;
    private int piledIcons;
    private bool isShown;
    private bool scoreCounted;
    private bool matchFound;
    private bool isGameOverShown;
    private List<string> comboToSlice = new List<string>();

    private GameObject temp;

    void Start () {

        // The extra second makes GO land about a second before countDownTime: with 3 configured,
        // the delay becomes 4 and the text shows 3. The next two ticks show 2 and 1, and the third
        // tick, about 3 seconds in, shows GO.
        countDownDelay++;
        countDownTime = Time.time + countDownDelay;
        oldCountDownTime = Time.time;

        // The best score is saved under this key at game over, named or not.
        recordKey = "Slicer_" + gameType.ToString() + "ModeRecord";

        if (PlayerPrefs.HasKey(recordKey))
        {
            currentRecord = PlayerPrefs.GetInt(recordKey);
        }

        if (additionalText)
        {
            additionalText.text = (countDownDelay - 1).ToString();
        }


        // Both generators stay off until the GO branch below enables them, so nothing is generated
        // during the countdown.
        generatorPipeline.enabled = false;
        generateIcons.enabled = false;

        knife = GetComponent<Knife>();

        uiscript.SetStatsPipeline (score, currentRecord);

	}
	

	void Update () {
        if (countDownTime > Time.time)
        {

            if (Time.time - oldCountDownTime >= 1)
            {
                if (additionalText)
                {
                    oldCountDownTime = Time.time;
                    countDownDelay--;

                    if (countDownDelay > 1)
                    {
                        additionalText.text = (countDownDelay - 1).ToString();
                    }
                    else
                    {
                        SoundManagerScript.instance.PlaySound(startSound);
                        additionalText.gameObject.SetActive(true);
                        additionalText.text = "GO";
                        Invoke("DisableText", 1);
                        // Order matters here: GeneratorPipeline is enabled before its list is
                        // read, and GenerateIcons gets the list only after it is enabled and
                        // marked active, so its Update can start building the icon row.
                        generatorPipeline.enabled = true;
                        comboToSlice = generatorPipeline.GetComboToSlice();
                        generateIcons.enabled = true;
                        generateIcons.SetIsEnabled (true);
                        generateIcons.SetArrayOfIcons (comboToSlice);
                       
                    }
                }
            }

        }
        else
        {
            if (!gameOver)
            {
                comboToSlice = generatorPipeline.GetComboToSlice();
                // GetChilds counts icons that have stopped moving; more than 9 ends the game and
                // stops icon generation, while this frame's slice is still handled.
                piledIcons = generateIcons.GetChilds ();
                if (piledIcons > 9) {
                    gameOver = true;
                    generateIcons.enabled = false;
                    generateIcons.SetIsEnabled (false);
                }
                temp = knife.GetSlicedObject();

                if (temp)
                {
                    


                    string objectName = temp.name;

                    // Only the object at the front of the list can score; slicing any other object
                    // speeds the icon row up.
                    if (objectName == comboToSlice [0])
                    {
                        matchFound = true;
                        for (int i = 0; i < objectsTypes.Length; i++)
                        {

                            // The processed flag on SlicedObject lets each sliced object score at
                            // most once, even if the knife reports it again on a later frame.
                            if (objectName == objectsTypes[i].name && !temp.GetComponent<SlicedObject>().processed)
                            {
                                temp.GetComponent<SlicedObject>().processed = true;
                                if (objectsTypes[i].cost > 0)
                                {

                                    if (!scoreCounted)
                                    {
                                        score = score + objectsTypes[i].cost;
                                        scoreCounted = true;
                                    }

                                    generateIcons.UpdatePipeline ();
                                    generatorPipeline.UpdateComboToSlice ();

                                    // The first scoring slice opens a combo window: with
                                    // comboTresholdTime 0.5, slices at 0.0, 0.2 and 0.4 seconds
                                    // raise the counter to 3, and ProcessComboPoints pays them out
                                    // once the window closes.
                                    if (comboSlicesCounter == 0)
                                    {
                                        comboTimer = Time.time + comboTresholdTime;
                                    }

                                    if (comboTimer > Time.time)
                                    {
                                        comboSlicesCounter++;
                                    }


                                }
                                else
                                {
                                    comboSlicesCounter = 0;
                                }

                                scoreCounted = false;

                                // The message and sound play only the first time the record is
                                // passed; later gains just keep currentRecord equal to the score
                                // and flag it for saving.
                                if (score > currentRecord)
                                {
                                    if (!isShown)
                                    {
                                        additionalText.gameObject.SetActive(true);
                                        additionalText.text = "New record!";
                                        Invoke("DisableText", 1);
                                        isShown = true;
                                        SoundManagerScript.instance.PlaySound(comboSound);
                                    }
                                    currentRecord = score;
                                    recordBeaten = true;
                                }

                            }
                        }
                    }
                    else {
                        // GenerateIcons holds this speed for 1.5 seconds before its Update puts
                        // back the base speed of 60.
                        generateIcons.SetSpeedOfIcons (150);
                    }
                }

                else if (!temp && Input.GetMouseButtonUp(0)) {
                    // A release with nothing sliced plays the swoosh only if no match came since
                    // the previous release, and it ends any combo in progress.
                    if (!matchFound) {
                        SoundManagerScript.instance.PlaySound(swoshSound);
                    }
                    matchFound = false;
                    comboSlicesCounter = 0;
                }
                ProcessComboPoints();
                uiscript.SetStatsPipeline (score, currentRecord);

                // An empty list means every required object was sliced, which also ends the game.
                if (comboToSlice.Count == 0)
                {
                    gameOver = true;
                }
            }
            else
            {
                // The knife's enabled state acts as a once-only flag: this branch runs on the
                // first game-over frame and disables the knife, so later frames reach the branch
                // below.
                if (knife.enabled)
                {
                    SoundManagerScript.instance.PlaySound(gameOverSound);
                    generatorPipeline.enabled = false;
                    if (recordBeaten)
                    {
                        // Saves under recordKey, which Start reads back.
                        PlayerPrefs.SetInt(recordKey, score);
                    }

                    if (knife)
                    {
                        knife.enabled = false;
                    }

                    if (gameOverText)
                    {
                        gameOverText.gameObject.SetActive(true);
                        gameOverText.text = "GAME OVER";
                        Invoke("DisableText", 1);
                    }

                }
                else if (Time.timeScale > 0 && !gameOverText.gameObject.activeSelf && !isGameOverShown)
                {
                    // Runs once, after DisableText has hidden GAME OVER and while Time.timeScale
                    // is above zero; name entry is offered only if the score beats slot 10 of this
                    // mode's leaderboard, and a missing key reads as 0.
                    isGameOverShown = true;
                    uiscript.GameOver();
                    if (score > PlayerPrefs.GetInt("10HScore" + gameType.ToString()))
                    {
                        uiscript.EnableInput(true);
                    }
                }
            }
        }
    }

    void ProcessComboPoints()
    {
        // Pays out only after the window has closed: with comboMinSlicesNum 3 and comboCost 10,
        // four slices add 40 and show COMBO: 4 +40. The counter is cleared either way, so the next
        // scoring slice opens a new window.
        if (comboTimer < Time.time)
        {
            if (comboSlicesCounter >= comboMinSlicesNum)
            {
                comboText.gameObject.SetActive(true);
                comboText.text = "COMBO: " + comboSlicesCounter.ToString() + "\n +" + (comboSlicesCounter * comboCost).ToString();
                Invoke("DisableText", 1);
                score = score + (comboSlicesCounter * comboCost);
                if (score > currentRecord)
                {
                    currentRecord = score;
                    uiscript.SetStatsPipeline (score, currentRecord);
                    recordBeaten = true;
                }
                SoundManagerScript.instance.PlaySound(comboSound);
            }
            comboSlicesCounter = 0;
        }
    }

    /// <summary>
    /// Inserts the score into a ten-slot PlayerPrefs leaderboard by carrying an entry down the
    /// slots. With 100, 80 and 50 saved and a score of 90, slot 2 takes 90 and carries 80, slot 3
    /// takes 80 and carries 50, and slot 4 takes 50. The later empty slots get 0 and an empty name.
    /// </summary>
    public void AddScore()
    {
        int scorePlayer = this.score;
        string scoreName = uiscript.GetInputText();
        uiscript.EnableInput(false);
        for (int i = 1; i < 11; i++)
        {
            if (PlayerPrefs.HasKey(i.ToString() + "HScore" + gameType.ToString()))
            {
                if (PlayerPrefs.GetInt(i.ToString() + "HScore" + gameType.ToString()) < scorePlayer)
                {
                    int tempScore = PlayerPrefs.GetInt(i.ToString() + "HScore" + gameType.ToString());
                    string tempName = PlayerPrefs.GetString(i.ToString() + "HScoreName" + gameType.ToString());

                    PlayerPrefs.SetInt(i.ToString() + "HScore" + gameType.ToString(), scorePlayer);
                    PlayerPrefs.SetString(i.ToString() + "HScoreName" + gameType.ToString(), scoreName);
                    scorePlayer = tempScore;
                    scoreName = tempName;

                }
            }
            else
            {
                PlayerPrefs.SetInt(i.ToString() + "HScore" + gameType.ToString(), scorePlayer);
                PlayerPrefs.SetString(i.ToString() + "HScoreName" + gameType.ToString(), scoreName);
                scorePlayer = 0;
                scoreName = string.Empty;
            }
        }

        uiscript.OnLeaderboardButtonClicked();
    }



    /// <summary>
    /// Invoked one second after each message; it hides all three texts, whichever message scheduled
    /// it.
    /// </summary>
    public void DisableText()
    {

        comboText.gameObject.SetActive(false);
        gameOverText.gameObject.SetActive(false);
        additionalText.gameObject.SetActive(false);
    }

}
