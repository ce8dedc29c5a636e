/*
 * Runs one mission scene, from the mission briefing to the success or failure dialogue. Start
 * resets the shared static counters, pauses play behind the mission statement and enables only the
 * gun picked on the gun screen. btn_Play starts the mission. After that, Update checks state every
 * frame: it refreshes the HUD, swaps gameplay objects against the menu bar by pauseActive, and
 * finally checks failure (time, crash, gameOver) and success (isLevelFinish). Both outcomes set
 * timeScale to 0 and pauseActive to true, so each end dialogue opens once; the button handlers
 * then reload or change scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameSetup : MonoBehaviour {
	public GameObject gamePlayBar;
	public GameObject scopeSprite;
	public GameObject successDialogue;
	public GameObject timeUpDialogue;
	public GameObject missionStatementDialogue;
	public GameObject pauseButton;
    public GameObject pauseDialogue;
    public GameObject crashDialogue;
	public GameObject gameOverDialogue;

	public GameObject[] GamePlayObjects;

	public TextMesh cashTextBar;
	public TextMesh diamondTextBar;
	public TextMesh starsSuccesText;
	public TextMesh headShotText;
	public TextMesh bodyShotText;
	public TextMesh legShotText;

	public Text GPshotText;
	public Text enemyCountText;


	/// <summary>
	/// timePassed is reset to maxTime in Start and btn_Play; Update shows the time-up dialogue once
	/// it reaches 0 or below.
	/// </summary>
	public float maxTime;
	public float timePassed;
	bool timeUp;

	public int dieCount;
	public int maxEnemyCount;

	/// <summary>
	/// These counters are static, so they outlive scene loads; Start zeroes them each time the
	/// scene begins.
	/// </summary>
	public static int headShotCount;
	public static int bodyShotCount;
	public static int legShotCount;
	public static int starBonusCount;


	public GameObject transport;

	public bool isLevelFinish;	
	[HideInInspector]public bool isCrashed;
	[HideInInspector]public bool gameOver;
	[HideInInspector]public bool pauseActive;	

	public int cash;
	AudioSource audioSource;
	public AudioClip buttonSound;

	public GameObject swipeSprite;

	public int maxEnemyEscapeCount;
	public int missionReward;
	public int timeNormalizationFactor;

	/// <summary>
	/// Update sets this once exactly one enemy is left (dieCount == maxEnemyCount - 1); Start
	/// clears it.
	/// </summary>
	public static bool isLastEnemy;
	public static bool MissionStart;

	public GameObject[] guns;

	public float currentHealth;
	public float maxHealth;
	public Image healthProgress;

	public Text Instruction;

	public bool isDead;


	public AudioClip levelComplete;
	public AudioClip levelFail;

	bool instructFlag;
	public Text instructionText;
	public Text _failText;

	bool finishStarted;



    void Start ()
    {
		MissionStart = false;
		// timeScale carries over between scenes, and the pause and end dialogues leave it at 0, so
		// it is restored here.
		Time.timeScale = 1;		
		timePassed = maxTime;
			
		// Starting paused makes Update hide gameplay objects and turn off player input until
		// btn_Play clears the flag.
		pauseActive = true;		

		timeUp = false;

		isCrashed = false;
		gameOver = false;

		headShotCount = 0;
		bodyShotCount = 0;
		legShotCount = 0;
		starBonusCount = 0;

		isDead = false;

		isLastEnemy = false;
		instructFlag = true;

		AS_Bullet.isSlowMotion = false;

		currentHealth = maxHealth;

		levelComplete = Resources.Load<AudioClip> ("levelComplete");
		levelFail = Resources.Load<AudioClip> ("levelFailed");



		missionStatementDialogue.SetActive (true);

		pauseButton.SetActive (false);	

		if (GetComponent<AudioSource> ()) {
			audioSource = GetComponent<AudioSource> ();
		}
		// Only the gun whose index equals GunsSelection.gunSelectCount is enabled; if that index
		// is out of range, all guns stay off.
		for (int i = 0; i < guns.Length; i++) {

			if (GunsSelection.gunSelectCount == i) {
                guns[i].SetActive(true);
            }

            else 
            {
                guns[i].SetActive(false);

            }
            
		}		
    }
      
	void Update()
	{
        
		// instructFlag makes this run once per scene. Scenes not listed keep their current text,
		// but it is still cleared after 2 seconds.
		if (EnemyPlay.isFirstShoot && instructFlag)
        {

            if (Application.loadedLevelName == "level1") 
			{
				instructionText.text = "CAUTION: Targets knows about your presence !";
			} else if (Application.loadedLevelName == "level2") 
			{
				instructionText.text = "CAUTION: Targets knows about your presence !";
			}  else if (Application.loadedLevelName == "level3") 
			{
                instructionText.text = "DANGER: Protect yourself from the counter shooting";
			} else if (Application.loadedLevelName == "level4") 
			{
				instructionText.text = "DANGER: Protect yourself from the counter shooting";
			} else if (Application.loadedLevelName == "level5") 
			{
				instructionText.text = "DANGER: Protect yourself from the counter shooting";
			} 

			StartCoroutine (InstructionDelay (2f));
			instructFlag = false;			
		}

		if (healthProgress) 
		{
			// The fill divides by 100, not by maxHealth; for example, currentHealth 75 gives a
			// fill of 0.75.
			healthProgress.fillAmount = currentHealth / 100;

			if (currentHealth <= 0) {
				isDead = true;
				gameOver = true;
			}
		}

		if (enemyCountText) 
		{
			// Shows the enemies still alive out of the total; for example, 5 enemies with 2 dead
			// shows "[3/5]".
			enemyCountText.text = "[" + (maxEnemyCount - dieCount) + "/" + maxEnemyCount + "]";
		}

        if (pauseActive == false)
        {
			gamePlayBar.SetActive (false	);
			foreach (var item in GamePlayObjects) 
			{
				item.SetActive (true);
			}

            GameObject.FindWithTag("Player").GetComponent<FPSInputController>().enabled = true;
            
        }
        else if (pauseActive == true)
        {

			gamePlayBar.SetActive (true);
			scopeSprite.SetActive (false);
			foreach (var item in GamePlayObjects) 
			{
				item.SetActive (false);
			}


			GameObject.FindWithTag("Player").GetComponent<FPSInputController>().enabled = false;		            
        }

		// This runs after the pause block, so in slow motion the scope and gameplay objects stay
		// hidden even while unpaused.
		if (AS_Bullet.isSlowMotion) {
			scopeSprite.SetActive (false);
			foreach (var item in GamePlayObjects) 
			{
				item.SetActive (false);
			}
		} 

		if (dieCount == maxEnemyCount - 1) 
		{
			isLastEnemy = true;
		}

		// finishStarted makes FinishDelay, and so the cash reward, happen once.
		if (dieCount >= maxEnemyCount && !finishStarted) 
		{
			finishStarted = true;
			StartCoroutine (FinishDelay (2));			
		}

		if (MoveTowards.enemyEscapeCount == maxEnemyEscapeCount) {
			gameOver = true;

		}
        
		cashTextBar.text = "$ " + PlayerPrefs.GetInt ("CashPref");
		diamondTextBar.text = "" + PlayerPrefs.GetInt ("Diamonds");
		
		starsSuccesText.text = "" + starBonusCount;
		headShotText.text = "" + headShotCount;
		bodyShotText.text = "" + bodyShotCount;
		legShotText.text = "" + legShotCount;

        // Escape pauses only during live play, never in slow motion or while a dialogue already
        // holds the pause.
        if (Input.GetKeyDown(KeyCode.Escape))	
		{
            if (!pauseActive && !AS_Bullet.isSlowMotion)
               btn_Pause();

        }

		// The inner pauseActive check makes this fire once, because it sets pauseActive to true.
		// It also stays silent while the briefing or pause dialogue is open. The dialogue shown
		// goes by priority: crash, then game over (dead, civilian killed, otherwise escaped), then
		// time up.
		if ((timePassed <= 0 && !timeUp) || isCrashed || gameOver)
        {
            if (pauseActive == false)
            {
                timeUp = true;
				audioSource.PlayOneShot (levelFail);
                Time.timeScale = 0;   
				pauseButton.SetActive (false);
				if (isCrashed) 
				{
					crashDialogue.SetActive (true);
				} 
				else if (gameOver) 
				{
					gameOverDialogue.SetActive (true);
					if (isDead) 
					{
						_failText.text = "You are dead!";
					} else if (AS_Bullet.isCivilianKilled) 
					{
						_failText.text = "You have killed an civilian!";
					} else {
						_failText.text = "The Target has Escaped!";
					}
				} else if (timePassed <= 0) 
				{				
					timeUpDialogue.SetActive (true);
				}
                pauseActive = true;
				MoPubAds.showAd (MoPubAds._interstitialOnGpEndId);


				Debug.Log("TimeUp");
            }
        }

        // Slow motion is undone before the freeze, so the success screen starts from normal time
        // values.
        if (isLevelFinish && !pauseActive)
        {

			if (AS_Bullet.isSlowMotion) {
				TimeNormalization ();
			}
			Time.timeScale = 0;
			audioSource.PlayOneShot (levelComplete);
			pauseActive = true;

            successDialogue.SetActive(true);
			MoPubAds.showAd (MoPubAds._interstitialOnGpEndId);

			// LevelOpen only ever rises. Level selection loads scene index + 3, so finishing scene
			// 3 (the first mission) sets it to 2, which unlocks the second mission.
			if (PlayerPrefs.GetInt ("LevelOpen") < Application.loadedLevel - 1) 
			{
				PlayerPrefs.SetInt ("LevelOpen", Application.loadedLevel - 1);
			}
        }
    }

    /// <summary>
    /// Update sees pauseActive and hides gameplay objects and player input on the next frame.
    /// </summary>
    public void btn_Pause()
    {
		audioSource.PlayOneShot (buttonSound);
        Time.timeScale = 0;
        pauseActive = true;
        pauseDialogue.SetActive(true);
		MoPubAds.showAd (MoPubAds._interstitialOnGpEndId);

    }

    /// <summary>
    /// The scope overlay comes back only if the gun is still zoomed, because the pause hid it.
    /// </summary>
    public void btn_Resume()
    {
		audioSource.PlayOneShot (buttonSound);
		if(Gun.Zooming)
        scopeSprite.SetActive(true);
        Time.timeScale = 1;
        pauseActive = false;
        pauseDialogue.SetActive(false);
    }

    /// <summary>
    /// Resets the clock and clears the pause. The swipe hint is hidden again by LevelDelay after 2
    /// seconds.
    /// </summary>
    public void btn_Play()
    {
		audioSource.PlayOneShot (buttonSound);
		if (swipeSprite) {
			swipeSprite.SetActive (true);
		}
		MissionStart = true;
		StartCoroutine (LevelDelay (2));
        pauseActive = false;
        timePassed = maxTime;
		GameObject.FindWithTag("Player").GetComponent<FPSController>().enabled = true;
        missionStatementDialogue.SetActive(false);
    }


    public void btn_main()
    {
		audioSource.PlayOneShot (buttonSound);
        Application.LoadLevel(0);
    }

	public void btn_next()
	{
		audioSource.PlayOneShot (buttonSound);
        Application.LoadLevel(Application.loadedLevel + 1);
	}

	public void ChangeScene(int sceneNo)
    {
		audioSource.PlayOneShot (buttonSound);
		Application.LoadLevel(sceneNo);
    }

    public void btn_restart()
    {
		audioSource.PlayOneShot (buttonSound);
		Application.LoadLevel(Application.loadedLevel);
    }

	/// <summary>
	/// Multiplies timeScale, fixedDeltaTime and maximumDeltaTime by the factor; for example,
	/// timeScale 0.25 with a factor of 4 becomes 1. Clearing the flag keeps it from running twice.
	/// </summary>
	public void TimeNormalization()	
	{		
		Time.timeScale *= timeNormalizationFactor;
		Time.fixedDeltaTime *= timeNormalizationFactor;
		Time.maximumDeltaTime *= timeNormalizationFactor;
		AS_Bullet.isSlowMotion = false;
	}


	IEnumerator LevelDelay (float time)
	{
		yield return new WaitForSeconds (time);

		if (swipeSprite) {
			swipeSprite.SetActive (false);
		}

	}

	/// <summary>
	/// WaitForSeconds runs on scaled time, so slow motion makes this wait longer. After the wait it
	/// pays missionReward into CashPref and lets Update show success.
	/// </summary>
	IEnumerator FinishDelay (float time)
	{
		yield return new WaitForSeconds (time);

		PlayerPrefs.SetInt ("CashPref", PlayerPrefs.GetInt ("CashPref") + missionReward);
		isLevelFinish = true;		


		if (AS_Bullet.isSlowMotion) {
			TimeNormalization ();
		}
	}


	IEnumerator InstructionDelay (float time)
	{
		yield return new WaitForSeconds (time);

		instructionText.text = string.Empty;
	}

	/// <summary>
	/// For example, "Head" shows "Head Shot" for 1 second. Each call starts its own clear timer, so
	/// an earlier call's timer can clear newer text.
	/// </summary>
	public void ShotText(string shotName)
	{
		GPshotText.text = shotName + " Shot";
		StartCoroutine (ShotDelay (1));
	}
		
	IEnumerator ShotDelay (float time)
	{
		yield return new WaitForSeconds (time);

		GPshotText.text = string.Empty;
	}
		
}
