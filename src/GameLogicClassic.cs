using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Classic rules: lives instead of a timer, a freeze object that slows time, and any negative-cost
/// object ending the game at once.
/// </summary>
public class GameLogicClassic : MonoBehaviour {
	[Header("Game Type")]
	public GameTypes gameTypes;

	public enum GameTypes {Classic, TimeAttack, Arcade, OneCut, Pipeline};

	[System.Serializable]
	public class objectCost {
		public string name;
		public int cost;
	}

	public objectCost[]	objectTypes;

	[Header("Objects")]
	public GameObject	frozenOverlay;

	[Header("Values")]
	public float        frozenedTime;
	public int 			lifesInClassic;
	public int 			countdownDelay;
	public int    		comboMinSlicesNum;
	public float    	comboThresholdTime;
	public int    		comboCost;

	[Header("Sounds")]
	public AudioClip    comboSound;
	public AudioClip    startSound;
	public AudioClip    swoshSound;
	public AudioClip    gameOverSound;

	[Header("In Game Text")]
	public Text			comboText;
	public Text         gameOverText;
	public Text		    additionalText;

	[Header("External Scripts")]
	public UI_InGameScript uiscript;
	public Generator generator;

	private Knife 		knife;
	private GameObject  oldSlicedObject;
	private int 		score;
	private int			currentLife;
	private bool     	gameOver;
	private int         comboSlicesCounter;
	private float       comboTimer;
	private float       countdownTime;
	private float       oldCountDownTime;
	private float       unfreezeTime;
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
		currentLife = lifesInClassic;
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
		uiscript.SetStats(score, currentRecord, 0, lifesInClassic);
		comboSlicesCounter = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Countdown to game start; About 3 seconds
		if(countdownTime > Time.time) {
			// Unlike the arcade version this needs additionalText assigned, or it throws every
			// second of the countdown.
			if(Time.time - oldCountDownTime >= 1.0f) {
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
			// A scale between 0 and 1 means frozen; 0 is excluded so a pause is not cleared by
			// this reset.
			if(Time.timeScale > 0.0f && Time.timeScale < 1.0f) {
				if(unfreezeTime < Time.time) {
					frozenOverlay.SetActive(false);
					Time.timeScale = 1.0f;
				}
			}

			temp = knife.GetSlicedObject();

			if (temp) {
				string sceneObjectName = temp.name; 
				// ...let's check it's name in a loop
				for (int i = 0; i < objectTypes.Length; i++) {
					// ...and if there's a name match and if the object wasn't already processed by a previous frame...
					if (sceneObjectName == objectTypes[i].name && !temp.GetComponent<SlicedObject>().processed) {
						// ...then mark the object as processed
						temp.GetComponent<SlicedObject>().processed = true;
						// Set when a slice matched; it suppresses the swoosh for that stroke.
						matchFound = true;

						// Positive point count
						if(objectTypes[i].cost > 0 && !scoreCounted) {
							if(!scoreCounted) {
								score += objectTypes[i].cost;
								scoreCounted = true;
							}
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
						} 
						// Negative point count and bonus time
						else {
							// Zero and negative costs both land here and break the combo.
							comboSlicesCounter = 0;

							// Negative point object has been cut
							if(objectTypes[i].cost < 0) {
								// A negative-cost slice ends the game immediately, whatever lives
								// remain.
								gameOver = true;
							}

							// Frozen object has been cut
							if(objectTypes[i].cost == 0) {
								frozenOverlay.SetActive(true);
								unfreezeTime = Time.time + frozenedTime;
								// Half speed lasts frozenedTime in game time; unfreezeTime
								// compares against Time.time, which also runs at half speed, so
								// the freeze lasts twice as long in real seconds.
								Time.timeScale = 0.5f;
							}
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
							uiscript.SetStats(score, currentRecord, 0, currentLife);
							recordBeaten = true;
						}
					}
				}
			} else if (!temp && Input.GetMouseButtonUp(0))  {
				if(!matchFound) {
					SoundManagerScript.instance.PlaySound(swoshSound);	
				}

				matchFound = false;
				comboSlicesCounter = 0;
			}

			ProcessComboPoints();

			// Lives are checked after combo payout so a final combo still counts before game over.
			DecreaseLifes();

			uiscript.SetStats(score, currentRecord, 0, currentLife);

			if(generator.GetPoolLenght() <= 0) {
				gameOver = true;
			}
			// On-game-over behaviour
		} else {
			// The knife being enabled marks the first game-over frame; disabling it below keeps
			// this block from running twice.
			if(knife.enabled) {
				comboSlicesCounter = 0;
				generator.enabled = false;
				SoundManagerScript.instance.PlaySound(gameOverSound);

				// A freeze still running ends with the game.
				if(Time.timeScale > 0.0f && Time.timeScale < 1.0f) {
					frozenOverlay.SetActive(false);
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

				// What are we doing if score from the end of the game is higher than 10th record?
				if(score > PlayerPrefs.GetInt("10HScore" + gameTypes.ToString())) {
					uiscript.EnableInput(true);
				}
			}
		}
	}

	// Points computed in accordance with combo class: more sep - more points per object
	void ProcessComboPoints() {
		// Last-slice effect - see last block
		if(comboTimer < Time.time) {
			// Combo threshold
			if(comboSlicesCounter >= comboMinSlicesNum) {
				comboText.gameObject.SetActive(true);
				comboText.text = "COMBO: " + comboSlicesCounter.ToString() + "\n +" + (comboSlicesCounter * comboCost).ToString();
				Invoke("DisableText", 1);
				score += comboSlicesCounter * comboCost;

				// Change currentRecord value and set UI text for a score and a record
				if(score > currentRecord) {
					currentRecord = score;
					recordBeaten = true;
					uiscript.SetStats(score, currentRecord, 0, currentLife);
				}

				SoundManagerScript.instance.PlaySound(comboSound);
				comboSlicesCounter = 0;

			} 

			comboSlicesCounter = 0;
		}
	}

	void DecreaseLifes() {
		// Each object that left the screen unsliced costs one life, except bombs and freeze
		// objects; clearing the name afterwards makes sure each one is counted once.
		if(DestroyingTrigger.instance.LastDestroyedObjectName != string.Empty &&
			DestroyingTrigger.instance.LastDestroyedObjectName != "bomb" &&
			DestroyingTrigger.instance.LastDestroyedObjectName != "object_freeze") {
			currentLife--;
			if(currentLife <= 0) {
				gameOver = true;
			}
			DestroyingTrigger.instance.LastDestroyedObjectName = string.Empty;
		}

	}

	public void AddScore() {
		int scorePlayer = score;
		string scoreName = uiscript.GetInputText();
		uiscript.EnableInput(false);

		int tempScore;
		string tempName;
		// Insertion walks slots 1 to 10 carrying the displaced entry down; whatever falls out of
		// slot 10 is dropped.
		for(int j = 1; j < 11; j++) {
			if(PlayerPrefs.HasKey(j + "HScore" + gameTypes.ToString())) {
				if(PlayerPrefs.GetInt(j + "HScore" + gameTypes.ToString()) < scorePlayer) {
					tempScore = PlayerPrefs.GetInt(j + "HScore" + gameTypes.ToString());
					tempName = PlayerPrefs.GetString(j + "HScoreName" + gameTypes.ToString());
					PlayerPrefs.SetInt(j + "HScore" + gameTypes.ToString(), scorePlayer);
					PlayerPrefs.SetString(j + "HScoreName" + gameTypes.ToString(), scoreName);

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

	public void DisableText() {
		comboText.gameObject.SetActive(false);
		gameOverText.gameObject.SetActive(false);
		additionalText.gameObject.SetActive(false);
	}
}
