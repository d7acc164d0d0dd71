/*
 * Runs the timed game modes on a countdown clock. After the pre-game countdown enables the
 * Generator, each frame looks up the knife's sliced object in objectTypes and acts on its cost. A
 * positive cost adds score and feeds the combo counter, a zero cost slows Time.timeScale until
 * unfreezeTime, and a negative cost takes seconds off currentTimer. The game ends when the clock
 * runs out or the generator's pool is empty; the record is then saved, time scale restored and a
 * leaderboard entry offered through UI_InGameScript.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//
// Script that processes logic of timed based game modes(Time Attack and One Cut)
//
// Contains processing of:
// - creating actions for sliced objects
// - creating combo points if more than 1 object was sliced in short period of time
// - creating a new record
// - ending game
// - creating leaderboard
//


public class GameLogicTimed : MonoBehaviour {

    public enum GameTypes { Classic, TimeAttack, Arcade, OneCut, Pipeline };

    [Header("Game Type")]
    public GameTypes gameTypes;

    [System.Serializable]
    public class objectCost
    {
        public string name;
        public int cost;
    }

    /// <summary>
    /// Looked up by the sliced object's name; the sign of cost picks the action: score, freeze or
    /// time penalty.
    /// </summary>
    public objectCost[] objectTypes;

    [Header("Objects")]
    public GameObject frozenOverlay;

    [Header ("External Scripts")]
    public UI_InGameScript uiscript;
    public Generator generator;

    [Header ("Values")]
    public float frozenedTime;
    public float timerValue;
    public int countdownDelay;
    public int comboMinSlicesNum;
    public float comboThresholdTime;
    public int comboCost;

    [Header ("Sounds")]
    public AudioClip comboSound;
    public AudioClip startSound;
    public AudioClip swoshSound;
    public AudioClip gameOverSound;

    [Header ("In Game Text")]
    public Text comboText;
    public Text gameOverText;
    public Text additionalText;

    private Knife knife;
    private GameObject oldSlicedObject;
    private int score;
    private float currentTimer;
    private bool gameOver;
    private int comboSlicesCounter;
    private float comboTimer;
    private float countdownTime;
    private float oldCountDownTime;
    private float unfreezeTime;
    private int currentRecord;
    private string recordKey;
    private bool recordBeaten;
    private bool isShown;
    private bool isComboStarted;
    private bool matchFound;
    private bool scoreCounted;
    private bool isGameOverShown;

    private GameObject temp; 
   
	void Start () {
        currentTimer = timerValue;

        // The extra second lets the text start at the configured value: with 3 it reads 3, then 2
        // and 1, and GO! on the third one-second tick, about a second before countdownTime.
        countdownDelay++;
        countdownTime = Time.time + countdownDelay;
        oldCountDownTime = Time.time;

        // The best score is saved under this key at game over, named or not.
        recordKey = "Slicer_" + gameTypes.ToString() + "ModeRecord";

        if (PlayerPrefs.HasKey(recordKey))
        {
            currentRecord = PlayerPrefs.GetInt(recordKey);
        }

        if (additionalText)
        {
            additionalText.text = (countdownDelay - 1).ToString();
        }

        //
        // Disables Generator script, so it would not generate new objects during countdown.
        //
        generator.enabled = false;

        knife = GetComponent<Knife>();
        comboSlicesCounter = 0;

        uiscript.SetStats (score, currentRecord, (int)currentTimer, 0);

	}
	

	void Update () {

        //
        // Main game processing.
        //
        if (countdownTime > Time.time)
        {
            //
            // Countdown before the game.
            //
            if (Time.time - oldCountDownTime >= 1)
            {
                // The countdown only advances when additionalText is assigned, since the tick's
                // updates sit inside this check.
                if (additionalText)
                {
                    oldCountDownTime = Time.time;
                    countdownDelay--;

                    if (countdownDelay > 1)
                    {
                        additionalText.text = (countdownDelay - 1).ToString();
                    }
                    else
                    {
                        SoundManagerScript.instance.PlaySound(startSound);
                        additionalText.text = "GO!";
                        Invoke("DisableText", 1);
                        // Slicing logic waits until countdownTime passes, about a second after GO!
                        // appears.
                        generator.enabled = true;
                    }
                }
            }

        }
        else
        {
            if (!gameOver)
            {
                // Ends a freeze once unfreezeTime has passed; a time scale of 0 fails this check
                // and is left as it is.
                if (Time.timeScale > 0 && Time.timeScale < 1 && unfreezeTime < Time.time)
                {
                    frozenOverlay.SetActive(false);
                    Time.timeScale = 1;
                }

                temp = knife.GetSlicedObject();

                if (temp)
                {
                    
                    string objectName = temp.name;
                    for (int i = 0; i < objectTypes.Length; i++)
                    {

                        // processed stops an object from acting twice if the knife reports it
                        // again, and matchFound suppresses the swoosh on the next empty release.
                        if (objectName == objectTypes[i].name && !temp.GetComponent<SlicedObject>().processed)
                        {
                            temp.GetComponent<SlicedObject>().processed = true;
                            matchFound = true;
                            //
                            //Creating actions, if object cost is greater than 0 then create combo action if more than one object was sliced in a short period of time.
                            //
                            if (objectTypes[i].cost > 0)
                            {

                                if (!scoreCounted)
                                {
                                    score = score + objectTypes[i].cost;
                                    scoreCounted = true;
                                }

                                // A scoring slice with the counter at 0 opens a window of
                                // comboThresholdTime seconds; with 0.5, slices at 0.0 and 0.3
                                // count 2. A slice arriving once the window has passed is not
                                // counted, and ProcessComboPoints, later in the same frame, clears
                                // the counter so the next slice opens a new window.
                                if (comboSlicesCounter == 0)
                                {
                                    comboTimer = Time.time + comboThresholdTime;
                                    isComboStarted = true;
                                }

                                if (isComboStarted)
                                {
                                    if (comboTimer > Time.time)
                                    {
                                        comboSlicesCounter++;
                                    }
                                    else
                                    {
                                        isComboStarted = false;
                                    }
                                }

                            }
                            //
                            // Create action object cost is equals 0
                            //
                            else
                            {
                                // Any cost of zero or less scores nothing and breaks the combo.
                                comboSlicesCounter = 0;
                                // Zero cost freezes time at half speed until unfreezeTime, which
                                // also halves the clock's drain, since currentTimer falls by the
                                // scaled Time.deltaTime.
                                if (objectTypes[i].cost == 0)
                                {
                                    frozenOverlay.SetActive(true);
                                    unfreezeTime = Time.time + frozenedTime;
                                    Time.timeScale = 0.5f;
                                }

                                //
                                // Create action object cost is less than 0
                                //
                                else if (objectTypes[i].cost < 0)
                                {
                                    // A negative cost marks a penalty item; the timer loses its
                                    // cost in seconds, as the text shows.
                                    additionalText.gameObject.SetActive(true);
                                    additionalText.text = objectTypes[i].cost.ToString() + "s";
                                    Invoke("DisableText", 1);
                                    // The clock can go below zero here: with 3 seconds left and a
                                    // cost of -5 it reads -2, and the check below ends the game in
                                    // this same frame.
                                    currentTimer = currentTimer + objectTypes[i].cost;
                                    comboSlicesCounter = 0;
                                }
                            }

                            scoreCounted = false;

                            //
                            // Update current record and show message in the screen
                            //
                            if (score > currentRecord)
                            {
                                // Announced only the first time the record is passed; afterwards
                                // currentRecord simply follows the score and is flagged for
                                // saving.
                                if (!isShown)
                                {
                                    additionalText.gameObject.SetActive(true);
                                    additionalText.text = "New record!";
                                    Invoke("DisableText", 1);
                                    isShown = true;
                                    SoundManagerScript.instance.PlaySound(comboSound);
                                }
                                currentRecord = score;
                                uiscript.SetStats(score, currentRecord, (int)currentTimer, 0);
                                recordBeaten = true;
                            }
                        }

                    }
                }

                else if (!temp && Input.GetMouseButtonUp(0))
                {
                    // A release with nothing sliced plays the swoosh only if nothing matched since
                    // the previous release, and it ends the current combo.
                    if (!matchFound)
                    {
                        SoundManagerScript.instance.PlaySound(swoshSound);
                    }
                    matchFound = false;
                    comboSlicesCounter = 0;
                }

                ProcessComboPoints();

                // The clock drains in scaled time; the (int) casts truncate it for display, so 4.7
                // shows as 4 and anything between 0 and 1 shows as 0.
                if (currentTimer > 0)
                {
                    currentTimer = currentTimer - Time.deltaTime;
                }
                else
                {
                    gameOver = true;
                }

                uiscript.SetStats(score, currentRecord, (int)currentTimer, 0);

                // An empty generator pool also ends the game, even with time left.
                if (generator.GetPoolLenght () <= 0) {
                    gameOver = true;
                }

            }
            else
            {
                // The knife's enabled state acts as a once-only flag: this branch stops
                // generation, saves any beaten record and disables the knife, so later frames take
                // the branch below.
                if (knife.enabled) {
                    comboSlicesCounter = 0;
                    generator.enabled = false;
                    SoundManagerScript.instance.PlaySound(gameOverSound);
                    // A freeze still running ends with the game.
                    if (Time.timeScale > 0 && Time.timeScale < 1)
                    {
                        frozenOverlay.SetActive(false);
                        Time.timeScale = 1;
                    }
                    if (recordBeaten) {
                        PlayerPrefs.SetInt (recordKey, score);
                    }

                    if (knife) {
                        knife.enabled = false;
                    }

                    if (gameOverText) {
                        gameOverText.gameObject.SetActive (true);
                        gameOverText.text = "GAME OVER";
                        Invoke ("DisableText", 1);
                    }

                } else if (Time.timeScale > 0 && !gameOverText.gameObject.activeSelf && !isGameOverShown) {
                    // Runs once, after DisableText has hidden GAME OVER and while the time scale
                    // is above zero; name entry opens only if the score beats slot 10 of the
                    // leaderboard.
                    isGameOverShown = true;
                    comboSlicesCounter = 0;
                    uiscript.GameOver ();
                    if (score > PlayerPrefs.GetInt ("10HScore" + gameTypes.ToString ()))
                    {
                        uiscript.EnableInput (true);
                    }
                }

            }
        }
    }

    void ProcessComboPoints()
    {
        // With comboMinSlicesNum 2 and comboCost 5, a three-slice combo adds 15 once its window
        // has closed; shorter combos are discarded, and the counter is cleared in either case.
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
                    recordBeaten = true;
                    uiscript.SetStats(score, currentRecord, (int)currentTimer, 0);
                }
                SoundManagerScript.instance.PlaySound(comboSound);
                comboSlicesCounter = 0;
            }
            comboSlicesCounter = 0;
        }
    }

    //
    // Method that adds score to the leaderboard
    //
    public void AddScore()
    {
        // Works as a carried insertion: each slot holding a lower score takes the carried entry
        // and passes its own on. With 70 and 40 saved and 55 scored, the slots become 70, 55, 40,
        // and the empty slots after that get 0 with an empty name.
        int scorePlayer = this.score;
        string scoreName = uiscript.GetInputText();
        uiscript.EnableInput(false);
        for (int i = 1; i < 11; i++)
        {
            if (PlayerPrefs.HasKey(i.ToString() + "HScore" + gameTypes.ToString()))
            {
                if (PlayerPrefs.GetInt(i.ToString() + "HScore" + gameTypes.ToString()) < scorePlayer)
                {
                    int tempScore = PlayerPrefs.GetInt(i.ToString() + "HScore" + gameTypes.ToString());
                    string tempName = PlayerPrefs.GetString(i.ToString() + "HScoreName" + gameTypes.ToString());

                    PlayerPrefs.SetInt(i.ToString() + "HScore" + gameTypes.ToString(), scorePlayer);
                    PlayerPrefs.SetString(i.ToString() + "HScoreName" + gameTypes.ToString(), scoreName);
                    scorePlayer = tempScore;
                    scoreName = tempName;

                }
            }
            else
            {
                PlayerPrefs.SetInt(i.ToString() + "HScore" + gameTypes.ToString(), scorePlayer);
                PlayerPrefs.SetString(i.ToString() + "HScoreName" + gameTypes.ToString(), scoreName);
                scorePlayer = 0;
                scoreName = string.Empty;
            }
        }

        uiscript.OnLeaderboardButtonClicked();
    }



    /// <summary>
    /// Hides all three texts at once, one second after whichever message invoked it.
    /// </summary>
    public void DisableText()
    {

        comboText.gameObject.SetActive(false);
        gameOverText.gameObject.SetActive(false);
        additionalText.gameObject.SetActive(false);
    }

}
