using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Arcade and time-attack style rules: a countdown, then scoring and combos against a timer, then
/// game over and a ten-place leaderboard stored in PlayerPrefs per game type.
/// </summary>
public class GameLogicArcade : MonoBehaviour {
	[Header("Game Type")]
	public GameTypes gameTypes;

	public enum GameTypes {Classic, TimeAttack, Arcade, OneCut, Pipeline};

	[System.Serializable]
	public class objectCost {
		public string name;
		public int cost;
	}

	public objectCost[]	objectTypes;

	[Header("Values")]
	public float        burstTime;
	public float        timerValue;
	public int          countdownDelay;
	public int          comboMinSlicesNum;
	public float        comboThresholdTime;
	public int          comboCost;

	[Header("Sounds")]
	public AudioClip    comboSound;
	public AudioClip    startSound;
	public AudioClip    swoshSound;
	public AudioClip    gameOverSound;

	[Header("In Game Text")]
	public Text         comboText;
	public Text         gameOverText;
	public Text		    additionalText;

	[Header("External Scripts")]
	public UI_InGameScript uiscript;
	public Generator generator;

	private Knife 		knife;
	private GameObject  oldSlicedObject;
	private int 		score;
	private float 		currentTimer;
	private bool     	gameOver;
	private int         comboSlicesCounter;
	private float       comboTimer;
	private float       countdownTime;
	private float       oldCountDownTime;
	private float       burstDownTime;
	private int         currentRecord;
	private string      recordKey;
	private bool        recordBeaten;
	private bool        isShown;
	private bool		isComboStarted;
	private bool        matchFound;
	private bool		scoreCounted;
	private bool 		isGameOverShown;
	private GameObject 	temp;

	// Use this for initialization
	void Start () {
		currentTimer = timerValue;
		// One is added so the countdown shows countdownDelay down to 1 and still has a second for
		// "GO!"; with 3 the display runs 3, 2, 1, GO over about four seconds.
		countdownDelay++;
		countdownTime = Time.time + countdownDelay;
		oldCountDownTime = Time.time;
		recordKey = "Slicer_" + gameTypes.ToString() + "ModeRecord";

		if(PlayerPrefs.HasKey(recordKey)) {
			// The best score is saved under recordKey at game over, named or not.
			currentRecord = PlayerPrefs.GetInt(recordKey);
		}

		if(additionalText) {
			additionalText.text = (countdownDelay - 1).ToString();
		}

		generator.enabled = false;
		knife = GetComponent<Knife>();
		uiscript.SetStats(score, currentRecord, (int)currentTimer, 0);
	}
	
	// Update is called once per frame
	void Update () {
		// Countdown to game start; About 3 seconds
		if(countdownTime > Time.time) {
			// Without additionalText the countdown never reaches the "GO!" branch, so the
			// generator is never enabled.
			if(Time.time - oldCountDownTime >= 1.0f && additionalText) {
				oldCountDownTime = Time.time;
				countdownDelay--;

				if(countdownDelay > 1) {
					additionalText.text = (countdownDelay - 1).ToString();
				} else {
					SoundManagerScript.instance.PlaySound(startSound);
					additionalText.text = "GO!";
					Invoke("DisableText", 1);
					generator.enabled = true;
				}
			}
		// The actual game code
		} else if(!gameOver) {
			// Timed Effect - reset time back to normal
			if(Time.timeScale == 2.0f) {
				// Waiting some time to reset time back to normal
				if(burstDownTime < Time.time) {
					generator.SetGenerationSpeed(1);
					Time.timeScale = 1.0f;
				}
			}

			// Get sliced gameobject
			temp = knife.GetSlicedObject();

			// If object was actually sliced...
			if (temp) {
				string sceneObjectName = temp.name; 
				// ...let's check it's name in a loop
				for (int i = 0; i < objectTypes.Length; i++) {
					// ...and if there's a name match and if the object wasn't already processed by a previous frame...
					if (sceneObjectName == objectTypes[i].name && !temp.GetComponent<SlicedObject>().processed) {
						// ...then mark the object as processed
						temp.GetComponent<SlicedObject>().processed = true;
						matchFound = true;

						// Positive point count
						if(objectTypes[i].cost > 0 && !scoreCounted) {
							if(!scoreCounted) {
								score += objectTypes[i].cost;
								scoreCounted = true;
							}

							// A counter of zero starts a new combo window of comboThresholdTime
							// seconds from this slice.
							if(comboSlicesCounter == 0) {
								comboTimer = Time.time + comboThresholdTime;
								isComboStarted = true;
							}

							if(isComboStarted) {
								if(comboTimer > Time.time) {
									comboSlicesCounter++;
								} else {
									isComboStarted = false;
								}
							}

							// This name is tied to the burst effect; renaming the object in
							// objectTypes or the scene silently removes it.
							if (sceneObjectName == "slice_object_1") {
								burstDownTime = Time.time + burstTime;
								generator.SetGenerationSpeed(2);
								Time.timeScale = 2.0f;
							}
						} 
						// Negative point count and bonus time
						else {
							// Zero and negative costs both land here, break the combo and may
							// lower the score.
							comboSlicesCounter = 0;
							score += objectTypes[i].cost;
							// additionalText is used without a null check here, unlike during the
							// countdown.
							additionalText.gameObject.SetActive(true);
							additionalText.text = objectTypes[i].cost.ToString();
							Invoke("DisableText", 1);
						}

						scoreCounted = false;

						// Check for records
						if(score > currentRecord) {
							// Show "New record!" text only if it wasn't shown before
							if(!isShown) {
								additionalText.gameObject.SetActive(true);
								additionalText.text = "New record!";
								Invoke("DisableText", 1);
								isShown = true;
								SoundManagerScript.instance.PlaySound(comboSound);
							}

							// Change currentRecord value and set UI text for a score and a record
							currentRecord = score;
							uiscript.SetStats(score, currentRecord, (int)currentTimer, 0);
							recordBeaten = true;
						}
					}
				}
			} else if (!temp && Input.GetMouseButtonUp(0)) {
				// matchFound remembers whether anything in the stroke was sliced, so the swoosh
				// plays only for an empty stroke.
				if (!matchFound) {
					SoundManagerScript.instance.PlaySound(swoshSound);
				}

				matchFound = false;
				comboSlicesCounter = 0;
			}

			ProcessComboPoints();

			if(currentTimer > 0) {
				currentTimer -= Time.deltaTime;
			} else {
				gameOver = true;
			}

			uiscript.SetStats(score, currentRecord, (int)currentTimer, 0);

			// An empty generator pool also ends the game, even with time left.
			if(generator.GetPoolLenght() <= 0) {
				gameOver = true;
			}
		// On-game-over behaviour
		} else {
			// The knife being enabled marks the first game-over frame; disabling it below keeps
			// this block from running twice.
			if(knife.enabled) {
				generator.enabled = false;
				SoundManagerScript.instance.PlaySound(gameOverSound);

				// A burst still running ends with the game.
				if(Time.timeScale == 2.0f) {
					Time.timeScale = 1.0f;
				}

				if(recordBeaten) {
					PlayerPrefs.SetInt(recordKey, score);
				}
				
				if (knife) {
					knife.enabled = false;
				}
				
				if (gameOverText) {
					gameOverText.gameObject.SetActive(true);
					gameOverText.text = "GAME OVER";
					Invoke("DisableText", 1);
				}
			} else if(Time.timeScale > 0.0f && !gameOverText.gameObject.activeSelf && !isGameOverShown) {
				isGameOverShown = true;
				comboSlicesCounter = 0;
				uiscript.GameOver();

				// A missing tenth entry reads as 0, so any positive score qualifies while the
				// board has fewer than ten places.
				if(score > PlayerPrefs.GetInt("10HScore" + gameTypes.ToString())) {
					uiscript.EnableInput(true);
				}
			}
		}
	}

	// Last-slice effect - see last block; Points computed in accordance with combo class: more sep - more points per object
	void ProcessComboPoints() {
		// Combos pay out only after the window closes; e.g. 4 slices with comboCost 2 and
		// comboMinSlicesNum 3 add 8 points.
		if(comboTimer < Time.time) {
			if(comboSlicesCounter >= comboMinSlicesNum) {
				comboText.gameObject.SetActive(true);
				comboText.text = "COMBO: " + comboSlicesCounter.ToString() + "\n +" + (comboSlicesCounter * comboCost).ToString();
				Invoke("DisableText", 1);
				score += comboSlicesCounter * comboCost;

				if(score > currentRecord) {
					currentRecord = score;
					recordBeaten = true;
					uiscript.SetStats(score, currentRecord, (int)currentTimer, 0);
				}
				SoundManagerScript.instance.PlaySound(comboSound);
			} 
			comboSlicesCounter = 0;
		}
	}

	// Called by button element in-game (Buttons - AddScoreButton)
	public void AddScore() {
		/* New score insertion logic:
		 * 1. Setting current score and current input text (4 letters) as scorePlayer and scoreName
		 * 2. Doing cycle of shifting them down, until we find score, which is below our score
		 * 3. Overwriting it with score and name values
		 * 4. Continue with scorePlayer and scoreName values
		 */ 

		// 1.
		int scorePlayer = score;
		string scoreName = uiscript.GetInputText();
		uiscript.EnableInput(false);

		// 2.
		int tempScore;
		string tempName;
		// Insertion walks slots 1 to 10 carrying the displaced entry down; whatever falls out of
		// slot 10 is dropped.
		for(int j = 1; j < 11; j++) {
			if(PlayerPrefs.HasKey(j + "HScore" + gameTypes.ToString())) {
				// 3.
				if(PlayerPrefs.GetInt(j + "HScore" + gameTypes.ToString()) < scorePlayer) {
					tempScore = PlayerPrefs.GetInt(j + "HScore" + gameTypes.ToString());
					tempName = PlayerPrefs.GetString(j + "HScoreName" + gameTypes.ToString());
					PlayerPrefs.SetInt(j + "HScore" + gameTypes.ToString(), scorePlayer);
					PlayerPrefs.SetString(j + "HScoreName" + gameTypes.ToString(), scoreName);

					// 4.
					scorePlayer = tempScore;
					scoreName = tempName;
				}
			} else {
				// An empty slot takes the carried entry, and later empty slots get 0 with an empty
				// name.
				PlayerPrefs.SetInt(j + "HScore" + gameTypes.ToString(), scorePlayer);
				PlayerPrefs.SetString(j + "HScoreName" + gameTypes.ToString(), scoreName);
				// Since score record list is empty, we put 0 to indicate that we don't have any records
				scorePlayer = 0;
				scoreName = string.Empty;
			}
		}
		// Update records
		uiscript.OnLeaderboardButtonClicked();
	}

	/// <summary>
	/// Shared by every one-second Invoke; it hides all three texts at once, so an earlier timer can
	/// cut a newer message short.
	/// </summary>
	public void DisableText() {
		comboText.gameObject.SetActive(false);
		gameOverText.gameObject.SetActive(false);
		additionalText.gameObject.SetActive(false);
	}
}
