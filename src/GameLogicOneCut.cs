using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Combination stages: the player must slice the generator's sequence in order, and clearing a
/// stage resets the timer.
/// </summary>
public class GameLogicOneCut : MonoBehaviour {
	public GameTypes gameType;

	public enum GameTypes {Classic, TimeAttack, Arcade, OneCut, Pipeline};

	public Text comboText;
	public Text gameOverText;
	public Text additionalText;

	public float timer;

	public AudioClip comboSound;
	public AudioClip startSound;
	public AudioClip swoshSound;
	public AudioClip gameOverSound;	

	[Header("External Scripts")]
	public UI_InGameScript uiscript;
	public GeneratorOneCut generator;

	private Knife knife;
	/// <summary>
	/// The score is a float of the form stage plus tenths of a level, so records are stored with
	/// Get/SetFloat rather than the int keys used by the other modes.
	/// </summary>
	private float score;
	private float currentTimer;
	private bool gameOver;
	public int countDownDelay = 3;
	private float countDownTime;
	private float oldCountDownTime;
	private float currentRecord;
	private string recordKey;
	private bool recordBeaten;
	private string[] comboToSlice;
	private int sliceCounter;
	private int stageNumber;
	private int stageLevel;
	private bool stageCleared;
	private bool isShown;
	private bool isGameOverShown;

	private GameObject[] slicedObjects = new GameObject[5];

	// Use this for initialization
	void Start () {
		knife = GetComponent<Knife>();
		currentTimer = timer;
		countDownDelay++;
		countDownTime = Time.time + countDownDelay;
		oldCountDownTime = Time.time;
		recordKey = "Slicer_" + gameType.ToString() + "ModeRecord";

		if(PlayerPrefs.HasKey(recordKey)) {
			currentRecord = PlayerPrefs.GetFloat(recordKey);
		}

		if(additionalText) {
			additionalText.text = (countDownDelay - 1).ToString();
		}
		generator.enabled = false;
		stageNumber = generator.GetStageNumber();
		stageLevel = generator.GetStageLevel();

		uiscript.SetStatsOneCut(score, currentRecord, (int)currentTimer);
	}
	
	// Update is called once per frame
	void Update () {
		// Countdown to game start; About 3 seconds
		if(countDownTime > Time.time) {
			// Without additionalText the countdown never reaches the "GO!" branch, so the
			// generator is never enabled.
			if(Time.time - oldCountDownTime >= 1.0f && additionalText) {
				oldCountDownTime = Time.time;
				countDownDelay--;

				if(countDownDelay > 1) {
					additionalText.text = (countDownDelay - 1).ToString();
				} else {
					SoundManagerScript.instance.PlaySound(startSound);
					additionalText.text = "GO!";
					Invoke("DisableText", 1);
					generator.enabled = true;
				}
			}
			// The actual game code
		} else if(!gameOver) {
			stageCleared = generator.GetStageCleared();

			// Stage time bonus
			if(stageCleared) {
				// Clearing a stage restores the full timer instead of adding to it.
				currentTimer = timer;
			}

			// Get stage progress
			stageNumber = generator.GetStageNumber();
			stageLevel = generator.GetStageLevel();

			// Get stage combo
			comboToSlice = generator.GetCombo();
			// Update combo progress bar
			uiscript.UpdateCombo(comboToSlice);

			// Quit the game if stage max value is reached
			if(stageNumber == 21) {
				gameOver = true;
				score = 20.5f;
			} else {
				// For example, stage 3 at level 4 scores 3.3.
				score = stageNumber + (stageLevel - 1) * 0.1f; 
			}

			// Get sliced object
			if (knife.GetArrayOfSlicedObjects().Length > 0) {
				// If object was actually sliced...
				if(Input.GetMouseButtonUp(0)) {
					slicedObjects = knife.GetArrayOfSlicedObjects();

					// Only the first stageLevel - 1 slices are compared, and the sliced array
					// holds five, so stageLevel above 6 would index past it.
					for(int i = 0; i < stageLevel - 1; i++) {
						if (slicedObjects[i]) {
							if(comboToSlice[i] != slicedObjects[i].name) {
								additionalText.gameObject.SetActive(true);
								additionalText.text = "Wrong Combo";
								Invoke("DisableText", 1);
								sliceCounter = 0;
								knife.ClearArrayOfSlicedObjects();
								slicedObjects = new GameObject[5];
								break;
							}
							sliceCounter++;
						} else {
							additionalText.gameObject.SetActive(true);
							additionalText.text = "Wrong Combo";
							Invoke("DisableText", 1);
							sliceCounter = 0;
							knife.ClearArrayOfSlicedObjects();
							slicedObjects = new GameObject[5];
							SoundManagerScript.instance.PlaySound(swoshSound);
							break;
						}
					}

					// A full match raises the generator's one-cut indicator, and clearing the
					// array keeps the same slices from being counted again.
					if(sliceCounter == stageLevel - 1) {
						generator.SetOneCutIndicator(true);
						sliceCounter = 0;
						knife.ClearArrayOfSlicedObjects();
						slicedObjects = new GameObject[5];
					}
				}
				// Check for records
				else if(score > currentRecord) {
					// Show "New record!" text only if it wasn't shown before
					if(!isShown) {
						additionalText.gameObject.SetActive(true);
						additionalText.text = "New record!";
						Invoke("DisableText", 1);
						isShown = true;
						SoundManagerScript.instance.PlaySound(comboSound);
					}
					currentRecord = score;
					recordBeaten = true;
					uiscript.SetStatsOneCut(score, currentRecord, (int)currentTimer);
				}
			}

			if(currentTimer > 0) {
				currentTimer -= Time.deltaTime;
			} else {
				gameOver = true;
			}

			// Set UI text with proper stats
			uiscript.SetStatsOneCut(score, currentRecord, (int)currentTimer);

			// Check if we have a regular or last combination (wall) indicators left in the pool
			if(generator.GetPoolLenght() <= 0) {
				gameOver = true;
			}
		// On-game-over behaviour
		} else {
			if(knife.enabled) {
				generator.enabled = false;
				SoundManagerScript.instance.PlaySound(gameOverSound);

				if(recordBeaten) {
					PlayerPrefs.SetFloat(recordKey, score);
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
				uiscript.GameOver();

				// Is this a score-breaking score?
				if(score > PlayerPrefs.GetFloat("10HScore" + gameType.ToString())) {
					uiscript.EnableInput(true);
				}
			}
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
		float scorePlayer = score;
		string scoreName = uiscript.GetInputText();
		uiscript.EnableInput(false);

		// 2.
		float tempScore;
		string tempName;
		// Float scores are shifted down the ten slots the same way as in the integer modes.
		for(int j = 1; j < 11; j++) {
			if(PlayerPrefs.HasKey(j + "HScore" + gameType.ToString())) {
				// 3.
				if(PlayerPrefs.GetFloat(j + "HScore" + gameType.ToString()) < scorePlayer) {
					tempScore = PlayerPrefs.GetFloat(j + "HScore" + gameType.ToString());
					tempName = PlayerPrefs.GetString(j + "HScoreName" + gameType.ToString());
					PlayerPrefs.SetFloat(j + "HScore" + gameType.ToString(), scorePlayer);
					PlayerPrefs.SetString(j + "HScoreName" + gameType.ToString(), scoreName);

					// 4.
					scorePlayer = tempScore;
					scoreName = tempName;
				}
			} else {
				PlayerPrefs.SetFloat(j + "HScore" + gameType.ToString(), scorePlayer);
				PlayerPrefs.SetString(j + "HScoreName" + gameType.ToString(), scoreName);
				// Since score record list is empty, we put 0 to indicate that we don't have any records
				scorePlayer = 0f;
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
