/*
 * Runs one round of play: Start sets up lighting, the timer, the bomb allowance and the HUD
 * labels, and then each frame sends keyboard input to the goat, counts down the clock and dims the
 * scene after SwitchLights. Other objects reach the single instance through SharedController to
 * add score, kills, time or mission progress, and the joystick and button event handlers pass
 * touch input to the goat. When the clock passes zero, or EndMissions is called, the round ends
 * with a game-over box or a mission-end window, the goat goes idle and ragdolls, and
 * CalculateAndSubmitScore stores and reports the result once. Much of the setup depends on the
 * persistent Controller, which Start and several methods check for null before using.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This is the main class which controls the game.
/// </summary>
public class GameController : MonoBehaviour 
{
	/// <summary>
	/// Set true while a joystick touch or move is active and cleared on move end or touch up, so
	/// other scripts can tell whether the player is steering.
	/// </summary>
	[HideInInspector]
	public bool isUsingControls;
	
	public Light mainLight;
	
	public GameObject energyGroup;
	public UILabel scoreLabel;
	public UILabel timeLabel;	
	public UILabel msgLabel;
	public UILabel bonusLabel;
	public UILabel cheerLabel;
	public UILabel loadingLabel;
	public UILabel countingLabel;
	public UILabel killsLabel;
	public UILabel bombsLabel;
	
	public GameObject missionsBox;

	public GameObject explosionEffect;
	
	public GameObject goatBomb;
	
	public GameObject trainGroup;
	public GameObject coinsSprite;
	
	public GameObject pausePanel;
	public Gastaroid gastroid;
	
	public MissionStartWindow missionStartWindow;
	public MissionEnd missionEndWindow;
	
	public GameObject gameOverBox;
	
	public RocketScript rocket;
	
	public AudioClip[] successTone;
	public AudioClip[] failTone;
	public AudioClip timesUpClip;
	public AudioClip seconds30Clip;
	
	public Material nightSkybox;
	/// <summary>
	/// Hidden from the inspector because Start fills it from the scene's skybox, so
	/// HideFireRainEffect can restore it after SwitchLights swaps in the night sky.
	/// </summary>
	[HideInInspector]
	public Material daySkybox;
	
	/// <summary>
	/// Set by the first GameController to wake; later instances leave it unchanged.
	/// </summary>
	private static GameController sharedInstance;
	/// <summary>
	/// Seconds left in the round as a float, lowered by Time.deltaTime in UpdateTime; the round
	/// ends on the first frame it drops below zero.
	/// </summary>
	private float time;
	private int score;
	/// <summary>
	/// Bombs still available this round; it counts down in InitalizeBomb from 4, or from 8 with the
	/// unlimited-dynamite purchase or the pro flag.
	/// </summary>
	private int maxBombCount;
	/// <summary>
	/// Countdown value for the rocket, lowered once per second by StartRocketCount until it reaches
	/// zero.
	/// </summary>
	private int rocketCount;
	private int totalKillings;
	private int totalHydrants;
	private int totalPlanes;
	/// <summary>
	/// Mission progress shown in bombsLabel, capped at the Controller's mission goal by
	/// UpdateMissionCount.
	/// </summary>
	private int missionCount;
	
	/// <summary>
	/// Cleared while a bomb is out and set again only through TogglePlaceBomb, so one bomb can be
	/// placed at a time.
	/// </summary>
	private bool canPlaceBomb;
	private bool isRocketLaunched;
	[HideInInspector]
	public bool areMissionCompleted;
	[HideInInspector]
	public bool createNewTrain;
	/// <summary>
	/// Turns on the per-frame dimming in Update; only Start clears it.
	/// </summary>
	private bool switchLight;
	private bool isLastMinSoundPlayed;
	private bool is30SecSoundPlayed;
	
	/// <summary>
	/// Makes sure the video-ad check runs at most once per round, whether the round ends through
	/// the timer or through EndMissions.
	/// </summary>
	private bool hasCheckedForCBVideo;
	
	/// <summary>
	/// Latch that makes CalculateAndSubmitScore do its work only once, even though both the timeout
	/// path and EndMissions call it.
	/// </summary>
	private bool isScoreSubmitted;
	
	/// <summary>
	/// Awake method.
	/// </summary>
	void Awake () 
	{
		// Unity's overloaded null check treats a destroyed instance as null, so after a scene
		// reload the new controller takes the slot.
		if (sharedInstance == null) 
		{
			sharedInstance = this;
		}
	}

	/// <summary>
	/// Start method.
	/// </summary>
	void Start () 
	{
		RenderSettings.ambientLight = new Color(152f/255f, 152f/255f, 152f/255f);
		// Captured before anything can change the skybox, so it holds the scene's own day sky.
		daySkybox = RenderSettings.skybox;
	
		// These two scenes get darker ambient light and dimmer, greyer directional lights, and
		// scene 4 also starts snow; scene 1 starts snow with a different argument.
		if (Application.loadedLevelName.Equals("GamePlayScene4") ||
			Application.loadedLevelName.Equals("GamePlayScene6"))
		{
			RenderSettings.ambientLight = new Color(62f/255f, 62f/255f, 62f/255f);
			GameObject.Find("Directional light").light.color = new Color(232f/255f, 232f/255f, 232f/255f);
			GameObject.Find("Directional lightPlayer").light.color = new Color(232f/255f, 232f/255f, 232f/255f);
			GameObject.Find("Directional light").light.intensity = 0.3f;
			GameObject.Find("Directional lightPlayer").light.intensity = 0.3f;
			
			if (Application.loadedLevelName.Equals("GamePlayScene4"))
			{
				StartCoroutine(GoatController.SharedController().StartSnow(0.1f));
			}
		}
		else if (Application.loadedLevelName.Equals("GamePlayScene1"))
		{
			StartCoroutine(GoatController.SharedController().StartSnow(60f));
		}
		
		missionEndWindow.gameObject.SetActive(false);
		missionStartWindow.gameObject.SetActive(false);
		pausePanel.SetActive(false);
		isRocketLaunched = false;
		createNewTrain = false;
		isUsingControls = false;
		canPlaceBomb = true;
		// Default round length of three minutes; the purchase bonus below adds 60 seconds, and
		// mission mode replaces the value entirely.
		time = 180;
		maxBombCount = 4;
		rocketCount = 10;
		missionCount = 0;
		isLastMinSoundPlayed = false;
		switchLight = false;
		areMissionCompleted = false;
		hasCheckedForCBVideo = false;
		is30SecSoundPlayed = false;
		
		isScoreSubmitted = false;
		
		if (Controller.SharedController())
		{
			UpdateEnergy();
			
			// Turns off the Controller's own audio source and listener during play.
			Controller.SharedController().source.enabled = false;
			Controller.SharedController().listener.enabled = false;
			
			int count = Controller.SharedController().GetEnergyCount();
			float energyFraction = count / 8f;
			int missionNumber = Controller.SharedController().missionNumber;
			string missionLabel = string.Empty;
			
			if (Controller.SharedController().envNumber == 1 ||
				Controller.SharedController().envNumber == 3)
			{
				switch (missionNumber)
				{
				case 1:
					missionLabel = "Shrooms";
					break;
				case 2:
					missionLabel = "Barrel";
					break;
				case 3:
					missionLabel = "Horses";
					break;
				case 4:
					missionLabel = "People";
					break;
				case 5:
					missionLabel = "Knights";
					break;
				case 6:
					missionLabel = "Boxes";
					break;
				}
			}
			else
			{
				switch (missionNumber)
				{
				case 1:
					missionLabel = "Crates";
					break;
				case 2:
					missionLabel = "Lamps";
					break;
				case 3:
					missionLabel = "Horses";
					break;
				case 4:
					missionLabel = "People";
					break;
				case 5:
					missionLabel = "Knights";
					break;
				case 6:
					missionLabel = "Boxes";
					break;
				}
			}
			
			// The bonus applies in both modes, but in mission mode the time is overwritten just
			// below, so only the eight-bomb allowance survives there.
			if (Controller.SharedController().IsUnlimitedDynamitePurchased()
				|| Controller.SharedController().isProVersion)
			{
				time = time + 60;
				
				maxBombCount = 8;
			}
			
			if (!Controller.SharedController().isMissions)
			{
				loadingLabel.text = "The more you PLAY,\nthe more you will GROW!";
				missionsBox.SetActive(false);
			}
			else
			{
				// In mission mode bombsLabel shows progress toward the goal, starting at 0 of the
				// mission count.
				bombsLabel.text = string.Empty + "0" + "/" + Controller.SharedController().GetMissionCount();
				time = Controller.SharedController().GetMissionTime();
				loadingLabel.text = string.Empty;
				
				missionStartWindow.titleLabel.text = "Mission: " + Controller.SharedController().missionNumber;
				missionStartWindow.messageLabel.text = Controller.SharedController().GetMissionInfo();
				// The mission brief window is shown at start, while the end window and pause panel
				// were hidden above.
				missionStartWindow.gameObject.SetActive(true);
			}
		}
		
		if (explosionEffect)
		{
			explosionEffect.SetActive(false);
		}

		// The cast applies to time before the division, so 185.7 seconds gives 185 / 60 = 3
		// minutes and 185 % 60 = 5 seconds, shown as 03:05.
		int minutes = (int) time / 60;
		int seconds = (int) time % 60;
		
		string minutesText = minutes.ToString("00");
		string secondsText = seconds.ToString("00");
		
		timeLabel.text = string.Empty + minutesText + ":" + secondsText;
		
		score = 0;
		msgLabel.gameObject.SetActive(false);
		bonusLabel.gameObject.SetActive(false);
		cheerLabel.gameObject.SetActive(false);
	
		// The loading hint appears only in free play, because mission mode empties its text; while
		// it is visible Update does not run the timer and most input is blocked.
		if (loadingLabel.gameObject.activeSelf &&
			loadingLabel.text.Equals(string.Empty) == false)
		{
			// On mobile the hint stays for seven seconds before the timer starts; on other
			// platforms it is hidden at once.
			if (Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.Android)
			{
				StartCoroutine(RemoveLoadingLabel());
			}
			else
			{
				loadingLabel.gameObject.SetActive(false);
			}
		}
		
		countingLabel.text = string.Empty;

		totalKillings = 0;
		killsLabel.text = totalKillings.ToString();
	
	}
	
	/// <summary>
	/// Updates the numberof energy bars on the top of the UI.
	/// </summary>
	public void UpdateEnergy()
	{
		// Defaults to a full bar of eight when no Controller exists, as when the scene runs on its
		// own.
		int count = 8;
		if (Controller.SharedController())
		{
			count = Controller.SharedController().GetEnergyCount();
		}
		
		bool isRedBar = false;
		// Three or fewer units turn every visible bar red; for example, a count of 2 shows Energy1
		// and Energy2 in red and hides the rest.
		if (count <= 3)
		{
			isRedBar = true;
		}
		
		for (int idx = 0; idx < energyGroup.transform.childCount; idx++)
		{
			// Children must be named Energy1 to EnergyN; loop index 0 maps to Energy1, so a count
			// of 5 shows Energy1 to Energy5 and hides any higher ones.
			GameObject energyObj = energyGroup.transform.FindChild("Energy" + (idx + 1)).gameObject;
			if (idx + 1 <= count)
			{
				if (isRedBar)
				{
					energyObj.GetComponent<UISprite>().spriteName = "RedBar";
				}
				else
				{
					energyObj.GetComponent<UISprite>().spriteName = "GreenBar";
				}
				
				energyObj.SetActive(true);
			}
			else
			{
				energyObj.SetActive(false);
			}
		}
	}
	
	void Update()
	{
		// Keyboard jump and attack are ignored while the goat is exploding, dying, dead or marked
		// as having died.
		if (Input.GetKeyDown(KeyCode.UpArrow) &&
			GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding &&
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown &&
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath &&
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateDying &&
		    GoatController.SharedController().hasDied == false)
		{
			GoatController.SharedController().Jump();
		}
		if (Input.GetKeyDown(KeyCode.RightArrow) &&
			GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding &&
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown &&
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath &&
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateDying &&
		    GoatController.SharedController().hasDied == false)
		{
			GoatController.SharedController().Attack();
		}
		if (Input.GetKeyDown(KeyCode.B))
		{
			PlaceBomb();
		}		
		// The clock is frozen while the loading hint is on screen.
		if (loadingLabel.gameObject.activeSelf == false)
		{
			UpdateTime();	
		}
		
		if (switchLight)
		{
			// Moves ambient light a fraction of the way toward dark grey each frame, while the
			// main light loses 0.25 intensity per second down to a floor of 0.25; from 1.0 it
			// reaches the floor after three seconds.
			RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight,
				new Color(25f/255f, 25f/255f , 25f/255f), Time.deltaTime * 0.5f);
			
			mainLight.intensity -= Time.deltaTime * 0.25f;
			if (mainLight.intensity < 0.25f)
			{
				mainLight.intensity = 0.25f;
			}
		
		}
	}

	/// <summary>
	/// Shareds the controller.
	/// </summary>
	/// <returns>
	/// The controller.
	/// </returns>
	public static GameController SharedController() 
	{
		return sharedInstance;
	}
	
	/// <summary>
	/// Updates the score.
	/// </summary>
	/// <param name='val'>
	/// Value.
	/// </param>
	public void UpdateScore(int val, string name) 
	{
		// Points are dropped once time has run out or when the value is zero or negative.
		if (time > 0)
		{
			if (val > 0)
			{
				// Coin pickups show only their name; other sources show the name plus the points,
				// such as "Barrel + 50".
				if (name.Contains("coin"))
				{
				    bonusLabel.text = name;
				}
				else
				{
					bonusLabel.text = name + " + " + val;
				}
				
				score += val;
				
				// Achievements fire only when the new total falls inside a 100-point window: 980
				// plus 50 gives 1030 and unlocks the 1000 achievement, while 950 plus 200 gives
				// 1150 and skips it. The windows are checked from highest to lowest.
				if (score >= 5000 && score <= 5100)
				{
					KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.tiger.rampage.score5000", true);
					
					// The second achievement service is skipped when the Controller flags that
					// store build.
					if (!Controller.SharedController().isAmazon)
					{
						PlayGameServices.unlockAchievement("PLAY_GAMES_ACHIEVEMENT_SCORE_5000", true);
					}
				}
				else if (score >= 2000 && score <= 2100)
				{
					KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.tiger.rampage.score2000", true);
					
					if (!Controller.SharedController().isAmazon)
					{
						PlayGameServices.unlockAchievement("PLAY_GAMES_ACHIEVEMENT_SCORE_2000", true);
					}
				}
				else if (score >= 1000 && score <= 1100)
				{
					KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.tiger.rampage.score1000", true);
					
					if (!Controller.SharedController().isAmazon)
					{
						PlayGameServices.unlockAchievement("PLAY_GAMES_ACHIEVEMENT_SCORE_1000", true);
					}
				}
					
				scoreLabel.text = string.Empty + score;

				// Points with an empty name still add to the score, but no bonus popup appears.
				if (name.Equals(string.Empty) == false)
				{
					bonusLabel.gameObject.SetActive(true);
				}

				StartCoroutine(HideBonus());
			}
		}
	}
	
	/// <summary>
	/// Rainmaker power.
	/// </summary>
	public void IncreaseTime()
	{
		// Adds 15 seconds; toggling the label off and then on shows it again even if it is already
		// visible.
		time += 15;
		msgLabel.text = "Time Extended";
		msgLabel.gameObject.SetActive(false);
		msgLabel.gameObject.SetActive(true);
		StartCoroutine(HideTimeMessageLabel());
		
		SoundManager.SharedController().PlayTimeIncrementSound();
	}
	
	/// <summary>
	/// Cloud power.
	/// </summary>
	public void DecreaseTime()
	{
		// Removes 10 seconds, clamped at zero; with 6 seconds left the time becomes 0, and the
		// next UpdateTime frame goes negative and ends the round.
		time -= 10;
		if (time < 0)
		{
			time = 0;
		}
		
		msgLabel.text = "Time Reduced";
		msgLabel.gameObject.SetActive(false);
		msgLabel.gameObject.SetActive(true);
		StartCoroutine(HideTimeMessageLabel());
		
		SoundManager.SharedController().PlayTimeIncrementSound();
	}
	
	/// <summary>
	/// Increases the killings.
	/// </summary>
	public void IncreaseKillings()
	{
		totalKillings++;
		killsLabel.text = totalKillings.ToString();
	}
	
	/// <summary>
	/// Hydrant power.
	/// </summary>
	public void IncreaseHydrants()
	{
		totalHydrants++;
		// The check is for exactly 20, so the rain shower triggers once per round, shows its
		// message for two seconds and stops after twenty.
		if (totalHydrants == 20)
		{
			GoatController.SharedController().rainEffect.SetActive(true);
			msgLabel.gameObject.SetActive(true);
			msgLabel.text = "Rain Shower";
			StartCoroutine(HideMessageLabel());
			StartCoroutine(HideRain());
		}
		if (Controller.SharedController())
		{
			Controller.SharedController().SetTotalRainmaker(Controller.SharedController().GetTotalRainmaker());
		}		
	}
	
	IEnumerator HideMessageLabel()
	{
		yield return new WaitForSeconds(2f);
		msgLabel.gameObject.SetActive(false);
	}
	
	IEnumerator HideRain()
	{
		yield return new WaitForSeconds(20f);
		GoatController.SharedController().rainEffect.SetActive(false);
	}
	
	/// <summary>
	/// Increases the planes.
	/// </summary>
	public void IncreasePlanes()
	{
		totalPlanes++;
		if (Controller.SharedController())
		{
			Controller.SharedController().SetTotalSnowman(Controller.SharedController().GetTotalSnowman());
		}
	}
	
	/// <summary>
	/// Launches the rocket.
	/// </summary>
	void LaunchRocket()
	{
		// Guarded so that only the first call starts the countdown; the label shows 10 at once and
		// drops by one each second through StartRocketCount.
		if (isRocketLaunched == false)
		{
			isRocketLaunched = true;
			countingLabel.gameObject.SetActive(true);
			
			countingLabel.text = string.Empty + rocketCount;
			InvokeRepeating("StartRocketCount", 1, 1);
		}
	}
	
	/// <summary>
	/// Starts the rocket count.
	/// </summary>
	void StartRocketCount()
	{
		// Starting from 10, the tenth call after one second per step reaches zero, stops the
		// repeating invoke, hides the label and fires the rocket.
		rocketCount--;
		countingLabel.text = string.Empty + rocketCount;
		if (rocketCount == 0)
		{
			CancelInvoke("StartRocketCount");
			countingLabel.gameObject.SetActive(false);
			
			ActivateRocket();
		}
	}
	
	/// <summary>
	/// Activates the rocket.
	/// </summary>
	public void ActivateRocket()
	{
		// Does nothing when no rocket is assigned in the inspector.
		if (rocket)
		{
			rocket.Activate();
		}
	}
	
	IEnumerator HideTimeMessageLabel()
	{
		yield return new WaitForSeconds(1);
		msgLabel.gameObject.SetActive(false);
	}
	
	IEnumerator RemoveLoadingLabel()
	{
		float waitTime = 7f;
		
		yield return new WaitForSeconds(waitTime);
		
		// Checks that the label is still visible before hiding it.
		if (loadingLabel.gameObject.activeSelf)
		{
			loadingLabel.gameObject.SetActive(false);
		}
	}

	IEnumerator HideBonus()
	{
		yield return new WaitForSeconds(1);
		bonusLabel.gameObject.SetActive(false);
	}
	
	private void On_JoystickTouchStart(MovingJoystick move)
	{
		isUsingControls = true;
	}
	
	/// <summary>
	/// Updates the time.
	/// </summary>
	void UpdateTime() {
		// After EndMissions sets this flag the clock stops and the displayed time stays frozen.
		if (areMissionCompleted)
		{
			return;
		}
		
		time -= Time.deltaTime;
		if (time >= 0) {
			int minutes = (int) time / 60;
			int seconds = (int) time % 60;
			
			string minutesText = minutes.ToString("00");
			string secondsText = seconds.ToString("00");
			
			timeLabel.text = string.Empty + minutesText + ":" + secondsText;
			
			// Casting to int makes the check true for the whole second between 31 and 30, and the
			// flag keeps the clip to a single play; the temporary AudioSource on the goat is
			// removed once the clip has finished.
			if (is30SecSoundPlayed == false &&
				(int) time == 30)
			{
				is30SecSoundPlayed = true;
				
				AudioSource src = GoatController.SharedController().gameObject.AddComponent<AudioSource>();
				src.volume = 1f;
				src.playOnAwake = false;
				src.clip = seconds30Clip;
																
				src.rolloffMode = AudioRolloffMode.Linear;
				
				src.Play();
				Destroy(src, src.clip.length);
			}
		}
		else {
			if (Controller.SharedController())
			{
				// The time's-up clip plays once per round and only when the Controller is not
				// flagged as the pro version.
				if (isLastMinSoundPlayed == false &&
					Controller.SharedController().isProVersion == false)
				{
					isLastMinSoundPlayed = true;
					
					AudioSource src = GoatController.SharedController().gameObject.AddComponent<AudioSource>();
					src.volume = 1f;
					src.playOnAwake = false;
					src.clip = timesUpClip;
																	
					src.rolloffMode = AudioRolloffMode.Linear;
					
					src.Play();
					Destroy(src, src.clip.length);
				}
				
				if (Controller.SharedController().isMissions)
				{
					// Checking whether the window or box is already active stops the end sequence
					// from repeating on later frames while time stays negative.
					if (missionEndWindow.gameObject.activeSelf == false)
					{
						ShowMissionEndWindow(0);
						GoatController.SharedController().BecomeIdle(true);
						GoatController.SharedController().CreateRagdoll();
						
						if (Controller.SharedController())
						{
							CalculateAndSubmitScore();
						}
					}
				}
				else
				{
					if (gameOverBox.activeSelf == false)
					{
						gameOverBox.SetActive(true);
						GoatController.SharedController().BecomeIdle(true);
						GoatController.SharedController().CreateRagdoll();	
						
						if (Controller.SharedController())
						{
							CalculateAndSubmitScore();
						}
					}
				}
			}
			else
			{
				// Without a Controller there is no end window or score submission, and the goat is
				// set idle and ragdolled on each frame that the time stays below zero.
				GoatController.SharedController().BecomeIdle(true);
				GoatController.SharedController().CreateRagdoll();
			}
		}
	}
	
	void ShowMissionEndWindow(int stars)
	{
		missionEndWindow.gameObject.SetActive(true);
		
		AudioSource src = GoatController.SharedController().gameObject.AddComponent<AudioSource>();
		src.playOnAwake = false;
		src.volume = 1f;
		
		src.rolloffMode = AudioRolloffMode.Linear;
		
		// Zero stars means failure with all stars hidden; any other value shows all three stars,
		// so EndMissions passes 3.
		if (stars == 0)
		{
			missionEndWindow.titleLabel.text = "Mission\nFailed";
			
			missionEndWindow.middleStar.SetActive(false);
			missionEndWindow.leftStar.SetActive(false);
			missionEndWindow.rightStar.SetActive(false);
			
			// Random.Range with integers excludes the upper bound, so any index of the tone array
			// can be picked.
			src.clip = failTone[Random.Range(0, failTone.Length)];
		}
		else
		{
			missionEndWindow.titleLabel.text = "Mission\nCompleted";
			missionEndWindow.middleStar.SetActive(true);
			missionEndWindow.leftStar.SetActive(true);
			missionEndWindow.rightStar.SetActive(true);
			
			src.clip = successTone[Random.Range(0, successTone.Length)];
		}
		
		src.Play();
		Destroy(src, src.clip.length);
		
		Controller.SharedController().SetStars(stars);
		
		missionEndWindow.killedLabel.text = "People: " + totalKillings.ToString();
		// Objects are the score minus 15 per kill; for example, a score of 300 with 10 kills shows
		// Objects: 150.
		missionEndWindow.objectsLabel.text = "Objects: " + (score - (totalKillings * 15)).ToString();
		missionEndWindow.scoreLabel.text = "Total Score: " + score.ToString();
	
		missionEndWindow.gameObject.SetActive(true);
	}
	
	public void CalculateAndSubmitScore()
	{
		if (isScoreSubmitted)
		{
			return;
		}
		
		// Set before any reporting, so a second call from the other end path returns at once.
		isScoreSubmitted = true;
			
		// The high score is compared before the totals are updated; in free play its result
		// chooses between the cheer and the game-over sound.
		bool isNewHighScore = Controller.SharedController().SetHighScore(score);
		Controller.SharedController().SetTotalScore(score);
		Controller.SharedController().SetTotalKills(totalKillings);
			
		if (Controller.SharedController().isMissions == false)
		{
			if (isNewHighScore)
			{
				SoundManager.SharedController().PlayCheerSound();
			}
			else
			{
				SoundManager.SharedController().PlayGameOverSound();
			}
		}
			
		// Nothing is sent to leaderboards for a zero score.
		if (score > 0)
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{	
				KTGameCenter.SharedCenter().SubmitScore(score, Controller.highScoreId);
			
				KTGameCenter.SharedCenter().SubmitKillsScore(totalKillings, Controller.totalKillingsId);
			
				KTGameCenter.SharedCenter().SubmitKillsScore(score, Controller.totalScoreId);
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				// On Android the round's kills and score are also copied into the Controller's
				// static fields along with the shouldAdd flag.
				Controller.shouldAdd = true;
				Controller.killingsScore = totalKillings;
				Controller.totalScore = score;
				
				print("killings= " + totalKillings);
				print("totalScore= " + score);
				
				if (Controller.SharedController().isAmazon == false)
				{
					PlayGameServices.submitScore(Controller.androidHighScoreKey, score);
					
					Controller.currentLeaderboardId = Controller.androidHighScoreKey;
					PlayGameServices.loadScoresForLeaderboard(Controller.androidHighScoreKey, 
					                                          GPGLeaderboardTimeScope.AllTime, false, true);
				}
			}
		}
			
		if (AdManager.SharedController())
		{
			// The video-ad check runs here only when the round ended by timeout, and only if
			// EndMissions has not already run it.
			if (time <= 0 &&
				hasCheckedForCBVideo == false)
			{
				hasCheckedForCBVideo = true;

				
				Controller.SharedController().CheckForChartboostVideo();
			}
			
			AdManager.SharedController().ShowLeadboltAd();
		}
	}
	
	public void EndMissions(bool playSound)
	{
		// Plays this object's own AudioSource, if it has one, after unmuting it.
		if (GetComponent<AudioSource>())
		{
			GetComponent<AudioSource>().mute = false;
			GetComponent<AudioSource>().Play();
		}
	
		int missionNumber = Controller.SharedController().missionNumber;
		int envNumber = Controller.SharedController().envNumber;
		
		// Unlocks the mission after the current one before the end window is shown.
		Controller.SharedController().UnlockMission(missionNumber + 1);
		
		// Freezes the clock in UpdateTime and stops its timeout path from running after success.
		areMissionCompleted = true;
		
		// Finishing mission 12 in environments 1 to 6 each unlocks that map's completion
		// achievement.
		if (missionNumber == 12 && envNumber == 1)
		{
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.tiger.rampage.map1missions", true);
			
			if (!Controller.SharedController().isAmazon)
			{
				PlayGameServices.unlockAchievement("PLAY_GAMES_ACHIEVEMENT_MAP1_MISSIONS", true);
			}
		}
		else if (missionNumber == 12 && envNumber == 2)
		{
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.tiger.rampage.map2missions", true);
			
			if (!Controller.SharedController().isAmazon)
			{
				PlayGameServices.unlockAchievement("PLAY_GAMES_ACHIEVEMENT_MAP2_MISSIONS", true);
			}
		}
		else if (missionNumber == 12 && envNumber == 3)
		{
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.tiger.rampage.map3missions", true);
			
			if (!Controller.SharedController().isAmazon)
			{
				PlayGameServices.unlockAchievement("PLAY_GAMES_ACHIEVEMENT_MAP3_MISSIONS", true);
			}
		}
		else if (missionNumber == 12 && envNumber == 4)
		{
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.tiger.rampage.map4missions", true);
			
			if (!Controller.SharedController().isAmazon)
			{
				PlayGameServices.unlockAchievement("PLAY_GAMES_ACHIEVEMENT_MAP4_MISSIONS", true);
			}
		}
		else if (missionNumber == 12 && envNumber == 5)
		{
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.tiger.rampage.map5missions", true);
			
			if (!Controller.SharedController().isAmazon)
			{
				PlayGameServices.unlockAchievement("PLAY_GAMES_ACHIEVEMENT_MAP5_MISSIONS", true);
			}
		}
		else if (missionNumber == 12 && envNumber == 6)
		{
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.tiger.rampage.map6missions", true);
			
			if (!Controller.SharedController().isAmazon)
			{
				PlayGameServices.unlockAchievement("PLAY_GAMES_ACHIEVEMENT_MAP6_MISSIONS", true);
			}
		}
		
		ShowMissionEndWindow(3);
		GoatController.SharedController().BecomeIdle(true);
		GoatController.SharedController().CreateRagdoll();	
		
		if (AdManager.SharedController())
		{
			if (hasCheckedForCBVideo == false)
			{
				hasCheckedForCBVideo = true;

				
				Controller.SharedController().CheckForChartboostVideo();
			}
			
		}
		// If the timer had already ended the round and submitted, this call returns without
		// reporting again.
		CalculateAndSubmitScore();
	}

	private void On_JoystickMoveStart(MovingJoystick move)
	{
		ApplyWalkOrRunAnimation(move);
		isUsingControls = true;
	}
	
	private void On_JoystickMove(MovingJoystick move)
	{
		ApplyWalkOrRunAnimation(move);
		isUsingControls = true;
	}
	
	private void On_JoystickMoveEnd(MovingJoystick move)
	{
		// Returns the goat to idle when the stick is released, except while it is exploding or
		// dead.
		if (GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding &&
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown &&
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath)
		{
			GoatController.SharedController().BecomeIdle(false);
		}
		
		isUsingControls = false;	
	}
	
	private void On_JoystickTap(MovingJoystick move)
	{		
	}
	
	private void On_JoystickDoubleTap(MovingJoystick move)
	{
	}
	
	private void On_JoystickTouchUp(MovingJoystick move)
	{
		isUsingControls = false;
	}
	
	private void On_ButtonDown(string buttonName)
	{	
		// The guards run in order: a dying or elevating goat, the camera's opening rotation, an
		// open pause panel, and the loading hint (unless the goat is exploding or dead) each block
		// every button.
		if (GoatController.SharedController().State == GoatController.GoatState.kGoatStateDying ||
		    GoatController.SharedController().isElevating)
		{
			return;
		}
		
		if (Camera.main.GetComponent<CameraScript>().startingRotation)
		{
			return;
		}
		
		if (SharedController().pausePanel.activeSelf)
		{
			return;
		}
		
		if (loadingLabel.gameObject.activeSelf &&
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding &&
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown &&
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath)
		{
			return;
		}
		
		// Button presses are matched by object name; jump and the second jump are blocked while
		// the goat is exploding or dead, and the bomb, fire and attack buttons have no state check
		// here.
		if (buttonName.Equals("JumpButton") &&
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding &&
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown &&
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath)
		{
			GoatController.SharedController().Jump();
		}
		else if (buttonName.Equals("JumpButton2") &&
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding &&
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown &&
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath)
		{
			GoatController.SharedController().Jump2();
		}
		else if (buttonName.Equals("BombButton"))
		{	
			PlaceBomb();
		}
		else if (buttonName.Equals("FireButton"))
		{
			GoatController.SharedController().BreathFire();
		}
		else if (buttonName.Equals("AttackButton"))
		{
			GoatController.SharedController().Attack();
		}
	}
	
	private void ApplyWalkOrRunAnimation(MovingJoystick stick)
	{
		if (SharedController().pausePanel.activeSelf)
		{
			return;
		}
		
		if (GoatController.SharedController().State == GoatController.GoatState.kGoatStateDying ||
		    GoatController.SharedController().isElevating ||
		    GoatController.SharedController().hasDied)
		{
			return;
		}
		
		if (Camera.main.GetComponent<CameraScript>().startingRotation)
		{
			return;
		}
		
		if (loadingLabel.gameObject.activeSelf &&
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding &&
		    GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown)
		{
			return;
		}
		
		// Pushing the stick at least halfway forward runs and anything less walks; y = 0.7 runs,
		// while 0.3 or backward walks, and both pass the stick's value through.
		if (stick.joystickAxis.y >= 0.5f)
		{
			GoatController.SharedController().Run(stick.joystickValue);
		}
		else
		{
			GoatController.SharedController().Walk(stick.joystickValue);
		}
	}
	
	/// <summary>
	/// Plays the explosion.
	/// </summary>
	/// <param name='obj'>
	/// Object.
	/// </param>
	public void PlayExplosion(GameObject obj)
	{
		// Stopping by name only affects coroutines started by name, so the effect's timer is
		// started by name and an earlier one is stopped; each bomb keeps its own removal.
		StopCoroutine("RemoveExplosion");
		StopCoroutine("RemoveExplosive");
		
		// One shared effect object is moved to the bomb's position; disabling it first restarts it
		// even if an earlier explosion is still showing.
		GoatController.SharedController().Explode();
		explosionEffect.SetActive(false);
		explosionEffect.transform.position = obj.transform.position;
		explosionEffect.SetActive(true);	
		StartCoroutine("RemoveExplosion", 3f);	
		
		// The bomb object is destroyed after one second, while the effect stays visible for three.
		StartCoroutine(RemoveExplosive(obj, 1f));
	}
	
	IEnumerator RemoveExplosion(float delay)
	{
		yield return new WaitForSeconds(delay);
		explosionEffect.SetActive(false);
	}
	
	IEnumerator RemoveExplosive(GameObject obj, float delay)
	{
		yield return new WaitForSeconds(delay);
		Destroy(obj);
	}
	
	void PlaceBomb()
	{
		// With a bomb already out nothing happens; with no bombs left the player sees a one-second
		// message matching the starting allowance of 4 or 8.
		if (canPlaceBomb && 
		    maxBombCount > 0)
		{
			InitalizeBomb();
		}
		else if (canPlaceBomb)
		{
			countingLabel.text = "Sorry, you only get\n 4 per round";
			if (Controller.SharedController().IsUnlimitedDynamitePurchased()
				|| Controller.SharedController().isProVersion)
			{
				countingLabel.text = "Sorry, you only get\n 8 per round";
			}
			StartCoroutine(RemoveMsg());
		}
	}
	
	/// <summary>
	/// Inits the bomb.
	/// </summary>
	public void InitalizeBomb()
	{
		// Uses up one bomb and locks placement until TogglePlaceBomb is called.
		maxBombCount--;
		
		canPlaceBomb = false;
		// Spawns one unit above the goat, turned to the goat's heading and 1.2 times its scale.
		GameObject bomb = Instantiate(goatBomb, 
		new Vector3(GoatController.SharedController().transform.position.x,
			GoatController.SharedController().transform.position.y + 1,
			GoatController.SharedController().transform.position.z), 
		goatBomb.transform.rotation) as GameObject;
			
		bomb.transform.localEulerAngles = new Vector3(0, GoatController.SharedController().transform.eulerAngles.y, 0);
		bomb.transform.localScale = GoatController.SharedController().transform.localScale * 1.2f;
			
		bomb.GetComponent<GoatBombScript>().Set();
		// Starts the bomb's own count on the bomb component, first after one second and then every
		// second.
		bomb.GetComponent<GoatBombScript>().InvokeRepeating("StartCount", 1, 1);
		// Parenting to the goat for a moment makes the z + 4 offset point forward along the goat's
		// local axes.
		bomb.transform.parent = GoatController.SharedController().transform;
		bomb.transform.localPosition = new Vector3(bomb.transform.localPosition.x,
		bomb.transform.localPosition.y,
		bomb.transform.localPosition.z + 4);
		// Reparenting to the parent of the goat's root keeps the world position, so the bomb stays
		// where it was dropped instead of moving with the goat; its velocity is then cleared.
		bomb.transform.parent = GoatController.SharedController().transform.root.parent;
		bomb.rigidbody.velocity = Vector3.zero;
		
	}
	
	IEnumerator RemoveMsg()
	{
		yield return new WaitForSeconds(1);
		countingLabel.text = string.Empty;
	}
	
	public void TogglePlaceBomb()
	{
		canPlaceBomb = true;
	}
	
	/// <summary>
	/// Switches the lights.
	/// </summary>
	public void SwitchLights()
	{
		// Switches to the night sky and starts the per-frame dimming in Update; after twenty
		// seconds the day sky returns and the fire-rain effect is hidden.
		RenderSettings.skybox = SharedController().nightSkybox;
		switchLight = true;
		StartCoroutine(HideFireRainEffect());
	}
	
	IEnumerator HideFireRainEffect()
	{
		yield return new WaitForSeconds(20f);
		RenderSettings.skybox = SharedController().daySkybox;
		GoatController.SharedController().fireRainEffect.SetActive(false);
	}
	
	/// <summary>
	/// Updates the mission count on the UI.
	/// </summary>
	/// <param name='val'>
	/// Value.
	/// </param>
	public void UpdateMissionCount(int val = 1)
	{
		// Progress is capped at the goal: with a goal of 10, a count of 9 plus 3 shows 10/10.
		missionCount += val;
		if (missionCount > Controller.SharedController().GetMissionCount())
		{
			missionCount = Controller.SharedController().GetMissionCount();
		}
		
		bombsLabel.text = missionCount.ToString() + "/" + Controller.SharedController().GetMissionCount();
	}
  //-------------------------------------
 //		END OF CLASS
//-------------------------------------
}
