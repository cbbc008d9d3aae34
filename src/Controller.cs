    /*
     * Persistent singleton that holds the game's saved progress and its platform services across
     * scenes. Awake chooses pro or free store, leaderboard and purchase ids, then starts sign-in.
     * OnEnable wires up iOS in-app purchases, or on other platforms the Google Play Games
     * callbacks; the score results from those callbacks chain three leaderboard loads and can add
     * a round's totals to the player's existing entries. Progress values such as high and total
     * score, kills, energy, mission unlocks and stars go through SaveValue and GetValue, which
     * wrap each int in a PlayerPrefs string, while a few flags use raw PlayerPrefs keys. Energy
     * regenerates one unit per refillTime seconds up to 8, and each spend reschedules a local
     * notification. Mission methods read the instance fields envNumber and missionNumber, so
     * callers must set those first.
     */
    using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	public class Controller : MonoBehaviour 
	{
		
		/// <summary>
		/// The one instance kept alive across scene loads. SharedController returns it, and Awake
		/// destroys any later copy.
		/// </summary>
		private static Controller sharedInstance;
		
		/// <summary>
		/// When set, Awake picks the pro ids and a 360-second refill time instead of 480,
		/// GetMissionTime adds 60 seconds, and CheckVideo does nothing.
		/// </summary>
		public bool isProVersion;
		/// <summary>
		/// Forces isProVersion on in Awake, and stops the Play Games leaderboard loads, score
		/// handling and achievement unlocks in this class.
		/// </summary>
		public bool isAmazon;
		
		public AudioSource source;
		public AudioListener listener;
		
		/// <summary>
		/// These are static so other scripts can read the chosen ids without holding the instance.
		/// Awake fills them from the pro or free inspector fields below.
		/// </summary>
		public static string highScoreId;
		public static string totalScoreId;
		public static string totalKillingsId;
		public static string energyRefillId;
		public static string iosAppId;
		public static string androidPackageName;
		public static int swarmLeaderboardId;
		/// <summary>
		/// Inspector-set pairs. Awake copies one member of each pair into the static ids above,
		/// choosing by isProVersion and, for the refill product, by platform.
		/// </summary>
		public string androidProPackageName;
		public string iosProAppleId;
		
		public string androidFreePackageName;
		public string iosFreeAppId;
		// android specific
		public string androidHighScore;
		public string androidTotalScore;
		public string androidTotalKills;
		public string freeHighScoreGCId = string.Empty;
		public string proHighScoreGCId = string.Empty;
		public string freeTotalScoreGCId = string.Empty;
		public string proTotalScoreGCId = string.Empty;
		public string freeTotalKillsGCId = string.Empty;
		public string proTotalKillsGCId = string.Empty;
		public string freeEnergyRefillId = string.Empty;
		public string proEnergyRefillId = string.Empty;
		public string androidFreeEnergyRefillId = string.Empty;
		public string androidProEnergyRefillId = string.Empty;
		
		
		/// <summary>
		/// Play Games leaderboard ids, copied in Awake from the android* inspector fields.
		/// loadScoresSucceededEvent compares each score's leaderboard against these to decide which
		/// rank to update. If androidHighScoreKey stays empty, a successful sign-in does not start
		/// the leaderboard loads.
		/// </summary>
		public static string androidHighScoreKey = string.Empty;
		public static string androidTotalScoreKey = string.Empty;
		public static string androidTotalKillsKey = string.Empty;
		
		/// <summary>
		/// PlayerPrefs key names. The ones passed to SaveValue and GetValue are further combined
		/// with their own hash, while the level and mission keys are used as written. Changing any
		/// of these strings leaves progress saved under the old name unread.
		/// </summary>
		private string gasTankKey = "2eldaskdas";
		private string horsesKey = "Hhalsdk";
		private string sheepKey = "Soqwekdlask";
		private string heartsKey = "Clawkdals";
		private string strawKey = "Stlkslkd";
		private string pumpkinsKey = "sadpop";
		private string cabbageKey = "aspdsaldaslk";
		private string hydrantKey = "zcxlk";
		private string streelightKey = "sa231op";
		private string cowsKey = "Ccklsadka";
		private string mailboxesKey = "Maskdas";
		private string coinsKey = "aslkdwqoeqlk";
		private string riderKey = "Rider";
		private string level2Key = "Lalsdkas2";
		private string level3Key = "213lkasldaskd";
		private string level4Key = "dxasldksaldsak";
		private string level5Key = "asdaskasldklklk";
		private string missionKey = "Mlksal!";

		private string totalKillsKey = "lkasldklkkl";
		private string totalScoreKey = "ssaldsdkalkd";
		private string highScoreKey = "hksakdaslk";
		private string lastTimeKey = "lTklqwkedaslklk";
		private string energyKey = "Eaksdsahdjhjh";
		private string rainMakerKey = "aksdjaskjdaskjwioeq";
		private string snowManKey = "sadlsaldsk";
		
		/// <summary>
		/// Mission state that Awake resets. The mission methods read envNumber and missionNumber
		/// from here instead of taking both as parameters. Because missionNumber starts at -1, it
		/// matches no case in GetMissionCount or GetMissionInfo until it is set.
		/// </summary>
		[HideInInspector]
		public bool isMissions;
		[HideInInspector]
		public bool isDayMission;
		[HideInInspector]
		public int missionNumber;
		[HideInInspector]
		public int envNumber;
		/// <summary>
		/// Seconds per regenerated energy unit, set in Awake to 360 for pro and 480 for free.
		/// </summary>
		[HideInInspector]
		public int refillTime;
		[HideInInspector]
		public int dinoNumber;
		
		public int scene2UnlockLevel;
		public int scene3UnlockLevel;
		public int scene4UnlockLevel;
		public int scene5UnlockLevel;
		public int scene6UnlockLevel;
		private string[] achIds;
		[HideInInspector]
		public static bool shouldAdd;
		[HideInInspector]
		public static int killingsScore;
		[HideInInspector]
		public static int totalScore;
		[HideInInspector]
		public static string currentLeaderboardId;
		/// <summary>
		/// Static, so the retry in authenticationFailedEvent happens at most once per process, even
		/// across duplicate Controller objects.
		/// </summary>
		private static bool isChecked;
		
		
		/// <summary>
		/// Unity runs Awake before OnEnable, so the ids chosen here are already in place when
		/// SetupInAppIds reads energyRefillId. Destroy takes effect at the end of the frame, so the
		/// rest of Awake still runs on a copy being removed.
		/// </summary>
		void Awake ()
		{
			if(sharedInstance == null)
			{
				sharedInstance = this;
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				Destroy(gameObject);
			}
			
			isMissions = false;
			isDayMission = false;
			missionNumber = -1;
			
			// An isAmazon build always takes the pro branch below.
			if(isAmazon)
			 isProVersion = true;
			
			if(isProVersion)
			{
				highScoreId = proHighScoreGCId;
				totalScoreId = proTotalScoreGCId;
				totalKillingsId = proTotalKillsGCId;
				
				// Only iPhone uses the iOS refill product id. Every other platform, including the
				// editor, gets the Android one.
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				  energyRefillId = proEnergyRefillId;
				else
				  energyRefillId = androidProEnergyRefillId;
				
				refillTime = 360;
				
				iosAppId = iosProAppleId;
				androidPackageName = androidProPackageName;
			}
			else
			{
				refillTime = 480;
				highScoreId = freeHighScoreGCId;
				totalScoreId = freeTotalScoreGCId;
				totalKillingsId = freeTotalKillsGCId;
				
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				  energyRefillId = freeEnergyRefillId;
				else
				  energyRefillId = androidFreeEnergyRefillId;
				
				iosAppId = iosFreeAppId;
				androidPackageName = androidFreePackageName;
			}
			
			androidHighScoreKey = androidHighScore;
			androidTotalKillsKey = androidTotalKills;
			androidTotalScoreKey = androidTotalScore;
			
			// Sign-in starts 0.2 seconds later, in the Authenticate coroutine.
			StartCoroutine(Authenticate());
			
			Reset();
		}
	
		void Start () 
		{
		}	
		
		/// <summary>
		/// On iPhone only the in-app setup runs. On every other platform, all Play Games events are
		/// subscribed here instead.
		/// </summary>
		void OnEnable()
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				StartCoroutine(SetupInAppIds());
			}
			else
			{
		       GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
		       GPGManager.authenticationFailedEvent += authenticationFailedEvent;
		       GPGManager.licenseCheckFailedEvent += licenseCheckFailedEvent;
		       GPGManager.profileImageLoadedAtPathEvent += profileImageLoadedAtPathEvent;
		       GPGManager.finishedSharingEvent += finishedSharingEvent;
		       GPGManager.userSignedOutEvent += userSignedOutEvent;
		       GPGManager.reloadDataForKeyFailedEvent += reloadDataForKeyFailedEvent;
		       GPGManager.reloadDataForKeySucceededEvent += reloadDataForKeySucceededEvent;
		       GPGManager.loadCloudDataForKeyFailedEvent += loadCloudDataForKeyFailedEvent;
		       GPGManager.loadCloudDataForKeySucceededEvent += loadCloudDataForKeySucceededEvent;
		       GPGManager.updateCloudDataForKeyFailedEvent += updateCloudDataForKeyFailedEvent;
		       GPGManager.updateCloudDataForKeySucceededEvent += updateCloudDataForKeySucceededEvent;
		       GPGManager.clearCloudDataForKeyFailedEvent += clearCloudDataForKeyFailedEvent;
		       GPGManager.clearCloudDataForKeySucceededEvent += clearCloudDataForKeySucceededEvent;
		       GPGManager.deleteCloudDataForKeyFailedEvent += deleteCloudDataForKeyFailedEvent;
		       GPGManager.deleteCloudDataForKeySucceededEvent += deleteCloudDataForKeySucceededEvent;

		       // Achievements
		       GPGManager.unlockAchievementFailedEvent += unlockAchievementFailedEvent;
		       GPGManager.unlockAchievementSucceededEvent += unlockAchievementSucceededEvent;
		       GPGManager.incrementAchievementFailedEvent += incrementAchievementFailedEvent;
		       GPGManager.incrementAchievementSucceededEvent += incrementAchievementSucceededEvent;
		       GPGManager.revealAchievementFailedEvent += revealAchievementFailedEvent;
		       GPGManager.revealAchievementSucceededEvent += revealAchievementSucceededEvent;

		       // Leaderboards
		       GPGManager.submitScoreFailedEvent += submitScoreFailedEvent;
		       GPGManager.submitScoreSucceededEvent += submitScoreSucceededEvent;
		       GPGManager.loadScoresFailedEvent += loadScoresFailedEvent;
		       GPGManager.loadScoresSucceededEvent += loadScoresSucceededEvent;	
			}
		}
		
		/// <summary>
		/// Removes the same handlers on every platform. In C#, removing a handler that was never
		/// added leaves the event unchanged, so on iPhone this changes nothing.
		/// </summary>
		void OnDisable()
		{
	       GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
	       GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
	       GPGManager.licenseCheckFailedEvent -= licenseCheckFailedEvent;
	       GPGManager.profileImageLoadedAtPathEvent -= profileImageLoadedAtPathEvent;
	       GPGManager.finishedSharingEvent -= finishedSharingEvent;
	       GPGManager.userSignedOutEvent -= userSignedOutEvent;
	       GPGManager.reloadDataForKeyFailedEvent -= reloadDataForKeyFailedEvent;
	       GPGManager.reloadDataForKeySucceededEvent -= reloadDataForKeySucceededEvent;
	       GPGManager.loadCloudDataForKeyFailedEvent -= loadCloudDataForKeyFailedEvent;
	       GPGManager.loadCloudDataForKeySucceededEvent -= loadCloudDataForKeySucceededEvent;
	       GPGManager.updateCloudDataForKeyFailedEvent -= updateCloudDataForKeyFailedEvent;
	       GPGManager.updateCloudDataForKeySucceededEvent -= updateCloudDataForKeySucceededEvent;
	       GPGManager.clearCloudDataForKeyFailedEvent -= clearCloudDataForKeyFailedEvent;
	       GPGManager.clearCloudDataForKeySucceededEvent -= clearCloudDataForKeySucceededEvent;
	       GPGManager.deleteCloudDataForKeyFailedEvent -= deleteCloudDataForKeyFailedEvent;
	       GPGManager.deleteCloudDataForKeySucceededEvent -= deleteCloudDataForKeySucceededEvent;

	       // Achievements
	       GPGManager.unlockAchievementFailedEvent -= unlockAchievementFailedEvent;
	       GPGManager.unlockAchievementSucceededEvent -= unlockAchievementSucceededEvent;
	       GPGManager.incrementAchievementFailedEvent -= incrementAchievementFailedEvent;
	       GPGManager.incrementAchievementSucceededEvent -= incrementAchievementSucceededEvent;
	       GPGManager.revealAchievementFailedEvent -= revealAchievementFailedEvent;
	       GPGManager.revealAchievementSucceededEvent -= revealAchievementSucceededEvent;

	       // Leaderboards
	       GPGManager.submitScoreFailedEvent -= submitScoreFailedEvent;
	       GPGManager.submitScoreSucceededEvent -= submitScoreSucceededEvent;
	       GPGManager.loadScoresFailedEvent -= loadScoresFailedEvent;
	       GPGManager.loadScoresSucceededEvent -= loadScoresSucceededEvent;
		}
		
		#region iOS inApp setup
		
		/// <summary>
		/// Waits one second, then registers the single refill product under the display name
		/// "Energy Refill" and hooks up the purchase and restore callbacks.
		/// </summary>
		IEnumerator SetupInAppIds()
		{
			yield return new WaitForSeconds(1);
			string[] inappIds;
			string[] names;
			
			inappIds = new string[]{energyRefillId};
			names = new string[]{"Energy Refill"};
			
			KTInApp.SharedController().InitializeInApps(inappIds, names, false, false);
			
			KTInApp.SharedController().KTPurchaseSuccessful += PurchaseSuccessful;
			KTInApp.SharedController().KTPurchaseFailed += PurchaseFailed;
			KTInApp.SharedController().KTRestorePurchaseSuccessful += RestoreSuccessful;
			KTInApp.SharedController().KTRestorePurchaseFailed += RestoreFailed;
		}
		
		/// <summary>
		/// Only the refill product grants anything: SetFullEnergy sets energy to 8, restarts the
		/// clock and refreshes the open screen. Any other product id is only logged.
		/// </summary>
		void PurchaseSuccessful(string productId)
		{
			print("purchase success of " + productId);
			if(productId == energyRefillId)
			{
				SetFullEnergy();
			}
		}
		
		void PurchaseFailed(string error)
		{
			print("purchase failed with error " + error);
		}
		
		void RestoreFailed(string error)
		{
			print("restore failed with error " + error);
		}
		
		void RestoreSuccessful(string productId)
		{
			print("restore success of " + productId);
			
		}
		
		#endregion
		
		#region android GPG 
		
        /// <summary>
        /// Clears shouldAdd and starts the leaderboard chain with the high score board.
        /// loadScoresSucceededEvent then moves on to the kills board and the total score board in
        /// turn.
        /// </summary>
        void authenticationSucceededEvent(string param)
        {
            Debug.Log("authenticationSucceededEvent: " + param);
			shouldAdd = false;
			currentLeaderboardId = androidHighScoreKey;
			if(!currentLeaderboardId.Equals(string.Empty))
			{
				if(!isAmazon)
				PlayGameServices.loadScoresForLeaderboard(currentLeaderboardId, GPGLeaderboardTimeScope.AllTime, false, true);
			}
        }


        /// <summary>
        /// Retries sign-in once, only when the error text is exactly "Unknown error". The static
        /// isChecked blocks any further retries for the rest of the process.
        /// </summary>
        void authenticationFailedEvent(string error)
        {
            Debug.Log("authenticationFailedEvent: " + error);
			if(error.Equals("Unknown error") && !isChecked && !isAmazon)
			{
				isChecked = true;
				PlayGameServices.authenticate();
			}
        }


        void licenseCheckFailedEvent()
        {
            Debug.Log("licenseCheckFailedEvent");
        }


        void profileImageLoadedAtPathEvent(string path)
        {
            Debug.Log("profileImageLoadedAtPathEvent: " + path);
        }


        void finishedSharingEvent(string errorOrNull)
        {
            Debug.Log("finishedSharingEvent. errorOrNull param: " + errorOrNull);
        }


        void userSignedOutEvent()
        {
            Debug.Log("userSignedOutEvent");
        }


        /// <summary>
        /// This handler and the cloud-data and achievement handlers below only write to the log.
        /// </summary>
        void reloadDataForKeyFailedEvent(string error)
        {
            Debug.Log("reloadDataForKeyFailedEvent: " + error);
        }

        void reloadDataForKeySucceededEvent(string param)
        {
            Debug.Log("reloadDataForKeySucceededEvent: " + param);
        }

        void loadCloudDataForKeyFailedEvent(string error)
        {
            Debug.Log("loadCloudDataForKeyFailedEvent: " + error);
        }

        void loadCloudDataForKeySucceededEvent(int key, string data)
        {
            Debug.Log("loadCloudDataForKeySucceededEvent:" + data);
        }

        void updateCloudDataForKeyFailedEvent(string error)
        {
            Debug.Log("updateCloudDataForKeyFailedEvent: " + error);
        }

        void updateCloudDataForKeySucceededEvent(int key, string data)
        {
            Debug.Log("updateCloudDataForKeySucceededEvent: " + data);
        }

        void clearCloudDataForKeyFailedEvent(string error)
        {
            Debug.Log("clearCloudDataForKeyFailedEvent: " + error);
        }

        void clearCloudDataForKeySucceededEvent(string param)
        {
            Debug.Log("clearCloudDataForKeySucceededEvent: " + param);
        }

        void deleteCloudDataForKeyFailedEvent(string error)
        {
            Debug.Log("deleteCloudDataForKeyFailedEvent: " + error);
        }

        void deleteCloudDataForKeySucceededEvent(string param)
        {
            Debug.Log("deleteCloudDataForKeySucceededEvent: " + param);
        }

        void unlockAchievementFailedEvent(string achievementId, string error)
        {
            Debug.Log("unlockAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
        }


        void unlockAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
        {
            Debug.Log("unlockAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked);
        }


        void incrementAchievementFailedEvent(string achievementId, string error)
        {
            Debug.Log("incrementAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
        }


        void incrementAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
        {
            Debug.Log("incrementAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked);
        }


        void revealAchievementFailedEvent(string achievementId, string error)
        {
            Debug.Log("revealAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
        }


        void revealAchievementSucceededEvent(string achievementId)
        {
            Debug.Log("revealAchievementSucceededEvent: " + achievementId);
        }


        void submitScoreFailedEvent(string leaderboardId, string error)
        {
            Debug.Log("submitScoreFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error);
        }


        /// <summary>
        /// Prime31's logObject prints the score report dictionary; nothing else is done with it.
        /// </summary>
        void submitScoreSucceededEvent(string leaderboardId, Dictionary<string, object> scoreReport)
        {
            Debug.Log("submitScoreSucceededEvent");
            Prime31.Utils.logObject(scoreReport);
        }


        void loadScoresFailedEvent(string leaderboardId, string error)
        {
            Debug.Log("loadScoresFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error);
        }


        /// <summary>
        /// Handles one leaderboard load, which currentLeaderboardId identifies. It updates the
        /// matching rank and, when shouldAdd is set, submits a combined score. It then starts the
        /// next load in the chain.
        /// </summary>
        void loadScoresSucceededEvent(List<GPGScore> scores)
        {
            Debug.Log("loadScoresSucceededEvent");
            Prime31.Utils.logObject(scores);
			// In isAmazon builds results are logged and then ignored, and the chain stops here.
			if(isAmazon)
				return;
			
			// An empty list means the board returned no entries. The else-branch further down
			// treats that the same as the player having no entry.
			if(scores.Count > 0)
			{
				bool isFound = false;
				
			  // Only the local player's entry matters. The loop stops at the first match, after
			  // updating at most one rank.
			  foreach(GPGScore score in scores)
			  {
				if(score.playerId == PlayGameServices.getLocalPlayerInfo().playerId)
				{
					if(score.leaderboardId.Equals(androidTotalScoreKey))
					{
						KTGameCenter.SharedCenter().totalScoreRank = (int)score.rank;
						if(shouldAdd)
						{
						 print ("submit total score add= " + totalScore);
						  // Adds this round to the player's current board value. For example, an
						  // existing total of 12,000 plus a totalScore of 800 submits 12,800.
						  PlayGameServices.submitScore(score.leaderboardId, (int)score.value + totalScore);
						}
					  UpdateRanksInScene();
					}
					else if(score.leaderboardId.Equals(androidTotalKillsKey))
					{
						KTGameCenter.SharedCenter().killingsRank = (int)score.rank;
						if(shouldAdd)
						{
						 print ("submit total killings= " + killingsScore);
						  PlayGameServices.submitScore(score.leaderboardId, (int)score.value + killingsScore);
						}
					  UpdateRanksInScene();
					}
					else if(score.leaderboardId.Equals(androidHighScoreKey))
					{
						// The high score board only refreshes the rank. Nothing is ever added to
						// it.
						KTGameCenter.SharedCenter().highScoreRank = (int)score.rank;
						
						 UpdateRanksInScene();
					}
					isFound = true;
					break;
				}
			  }
				// If the player has no entry in a non-empty list, the round value is submitted on
				// its own. This happens only for the kills and total score boards.
				if(!isFound && shouldAdd)
				{
				  if(currentLeaderboardId.Equals(androidTotalKillsKey))
				  {
					print ("submit killings 2= " + killingsScore);
					PlayGameServices.submitScore(currentLeaderboardId, killingsScore);
				  }
				  else if(currentLeaderboardId.Equals(androidTotalScoreKey))
				  {
					print ("submit total 2= " + totalScore);
					PlayGameServices.submitScore(currentLeaderboardId, totalScore);
				  }
				}
			}
			else if(shouldAdd)
			{
				if(currentLeaderboardId.Equals(androidTotalKillsKey))
				{
					print ("submit killings= " + killingsScore);
					PlayGameServices.submitScore(currentLeaderboardId, killingsScore);
				}
				else if(currentLeaderboardId.Equals(androidTotalScoreKey))
				{
					print ("submit total= " + totalScore);
					PlayGameServices.submitScore(currentLeaderboardId, totalScore);
				}
			}
			// Advances the chain whether or not anything was submitted. After the total score
			// board no further load starts, so one sign-in produces three loads.
			if(currentLeaderboardId.Equals(androidHighScoreKey))
			{
				currentLeaderboardId = androidTotalKillsKey;
				PlayGameServices.loadScoresForLeaderboard(currentLeaderboardId, GPGLeaderboardTimeScope.AllTime, false, true);
			}
			else if(currentLeaderboardId.Equals(androidTotalKillsKey))
			{
				currentLeaderboardId = androidTotalScoreKey;
				PlayGameServices.loadScoresForLeaderboard(currentLeaderboardId, GPGLeaderboardTimeScope.AllTime, false, true);
			}
        }

		/// <summary>
		/// Refreshes ranks on whichever of the two screens is open. Each lookup checks that the
		/// object and script exist first, and in any other scene nothing happens.
		/// </summary>
		void UpdateRanksInScene()
		{
			if(Application.loadedLevelName.Equals("MainMenuScene"))
			{
				if(GameObject.Find("MainMenu") && GameObject.Find("MainMenu").GetComponent<MainMenuScript>())
				{
					GameObject.Find("MainMenu").GetComponent<MainMenuScript>().UpdateRank();
				}
			}
			else if(Application.loadedLevelName.Equals("ProfileScene"))
			{
				if(GameObject.Find("Profile") && GameObject.Find("Profile").GetComponent<ProfileScript>())
				{
					GameObject.Find("Profile").GetComponent<ProfileScript>().UpdateRanks();
				}
			}
		}
		#endregion
		
		#region SetupGCIds
		
		/// <summary>
		/// Waits 0.2 seconds before calling KTGameCenter's Authenticate.
		/// </summary>
		IEnumerator Authenticate()
		{
			yield return new WaitForSeconds(0.2f);
			KTGameCenter.SharedCenter().Authenticate();				
		}
		
		public void Reset()
		{
		}
		
		/// <summary>
		/// Returns null until some Controller has run Awake.
		/// </summary>
		public static Controller SharedController()
		{
			return sharedInstance;
		}
		
		/// <summary>
		/// The result arrives through PurchaseSuccessful, which SetupInAppIds hooks up only on
		/// iPhone.
		/// </summary>
		public void PurchaseEnergy()
		{
			KTInApp.SharedController().Purchase(energyRefillId);
		}
		
		/// <summary>
		/// The stored strings are never read back, because IsLevelUnlocked only checks whether the
		/// key exists. Levels outside 2 to 5 write nothing, but PlayerPrefs is still saved.
		/// </summary>
		public void UnlockLevel(int level)
		{
			if(level == 2)
				PlayerPrefs.SetString(level2Key, "sadsadas");
			else if(level == 3)
				PlayerPrefs.SetString(level3Key, "opopo");
			else if(level == 4)
				PlayerPrefs.SetString(level4Key, "0-0klk");
			else if(level == 5)
				PlayerPrefs.SetString(level5Key, ",cxzlklkk");
			PlayerPrefs.Save();
		}
		
		/// <summary>
		/// Only levels 2 to 5 map to a key of their own. An unlocked level is detected by the key's
		/// presence, not by its value.
		/// </summary>
		public bool IsLevelUnlocked(int level)
		{
			string key = string.Empty;
			
			if(level == 2)
				key = level2Key;
			else if(level == 3)
				key = level3Key;
			else if(level == 4)
				key = level4Key;
			else if(level == 5)
				key = level5Key;
			return PlayerPrefs.HasKey(key);
		}
		
		/// <summary>
		/// A separate store from GetHighScore: a plain int under "HighestScore". PlayerPrefs.GetInt
		/// returns 0 when the key is absent.
		/// </summary>
		public int GetScore()
		{
			return PlayerPrefs.GetInt("HighestScore");
		}
		
		/// <summary>
		/// The new score must be strictly greater, so a tie returns false and writes nothing.
		/// </summary>
		public bool SetScore(int score)
		{
			if(score > GetScore())
			{
				PlayerPrefs.SetInt("HighestScore", score);
				PlayerPrefs.Save();
				return true;
			}
			return false;
		}
		
		#endregion
		
		/// <summary>
		/// The scene name is "GamePlayScene" plus the number, so level 3 loads "GamePlayScene3".
		/// Unused assets are unloaded before the load.
		/// </summary>
		public void StartGamePlay(int level)
		{
			Resources.UnloadUnusedAssets();
			Application.LoadLevel("GamePlayScene" + level);
		}
		
		/// <summary>
		/// Index 1 sets the "DM" flag and index 2 sets the "TM" flag; any other index only saves.
		/// If the main menu is open, it is reloaded so it reflects the purchase.
		/// </summary>
		void CompletePurchase(int index)
		{
			if(index == 1)
			{
				PlayerPrefs.SetString("DM", "true");
			}
			else if (index == 2)
			{
				PlayerPrefs.SetString("TM", "true");
			}
			PlayerPrefs.Save();
			if(Application.loadedLevelName == "MainMenuScene")
			{
				Application.LoadLevel(Application.loadedLevelName);
			}
		}
		
		/// <summary>
		/// Only the key's presence counts; the stored value is never checked.
		/// IsUnlimitedDynamitePurchased below does the same for "DM".
		/// </summary>
		public bool IsUnlimitedTimePurchased()
		{
			if(PlayerPrefs.HasKey("TM"))
				return true;
			return false;
		}
		
		public bool IsUnlimitedDynamitePurchased()
		{
			if(PlayerPrefs.HasKey("DM"))
				return true;
			return false;
		}
		
		#region achievement
		/// <summary>
		/// Adds one to a plain PlayerPrefs int. A missing key reads as 0, so the first call stores
		/// 1.
		/// </summary>
		void IncrementAchievementCount(string key, int maxValue, string achId)
		{
			int count = PlayerPrefs.GetInt(key);
			count++;
			PlayerPrefs.SetInt(key, count);
			PlayerPrefs.Save();
		}
		#endregion
		
		/// <summary>
		/// Only a stored 1 counts as true. A missing key reads as 0, which gives false.
		/// </summary>
		public bool GetRiderValue()
		{
			int value = PlayerPrefs.GetInt(riderKey);
			if(value == 1)
			  return true;
			else
			  return false;
		}
		
		public void SetRiderValue(bool val)
		{
			if(val)
			  PlayerPrefs.SetInt(riderKey, 1);
			else
			  PlayerPrefs.SetInt(riderKey, 0);
			PlayerPrefs.Save();
		}
		
		
		/// <summary>
		/// Mission 1 of every environment is always open. For env 2, mission 3, the key is
		/// missionKey followed by "2" and "3" (int GetHashCode returns the int itself, and + after
		/// a string concatenates), and the stored value must equal 5.
		/// </summary>
		public bool IsMissionUnlocked(int missionNumber)
		{
			bool isUnlocked = false;
			if(missionNumber == 1)
			{
				return true;
			}
			string key = missionKey + envNumber.GetHashCode() + missionNumber.GetHashCode();
			int num = missionNumber.GetHashCode() + envNumber.GetHashCode();
			if(GetValue(key) == num)
			{
				isUnlocked = true;
			}
			return isUnlocked;
		}
		
		/// <summary>
		/// Must use the same key and value formula as IsMissionUnlocked, or the check there will
		/// never match.
		/// </summary>
		public void UnlockMission(int missionNumber)
		{
			string key = missionKey + envNumber.GetHashCode() + missionNumber.GetHashCode();
			int val = missionNumber.GetHashCode() + envNumber.GetHashCode();
			SaveValue(key, val);
			
		}
		
		/// <summary>
		/// Stars are stored as env + mission + stars and recovered by subtraction. For example, env
		/// 2, mission 3 with 2 stars is saved as 7, and 7 - 2 - 3 gives 2. A missing key reads as
		/// 0, so the difference is negative and the method returns 0 stars.
		/// </summary>
		public int GetStars(int mission)
		{
			string starKey = string.Empty + envNumber.GetHashCode() + mission.GetHashCode() + "stars".GetHashCode();
			int number = GetValue(starKey);
			int diff = number - envNumber.GetHashCode() - mission.GetHashCode();
			// int.GetHashCode returns the value itself, so these comparisons are against 3, 2 and
			// 1.
			int three = 3;
			three = three.GetHashCode();
			int two = 2;
			two = two.GetHashCode();
			int one = 1;
			one = one.GetHashCode();
			int zero = 0;
			zero = zero.GetHashCode();
			int stars = 0;
			if(diff == three)
				stars = 3;
			else if(diff == two)
				stars = 2;
			else if(diff == one)
				stars = 1;
			else
				stars = 0;
			return stars;
			
		}
		
		/// <summary>
		/// Uses the missionNumber field, not a parameter. It never lowers the result: a smaller
		/// count returns early, while an equal count is written again.
		/// </summary>
		public void SetStars(int stars)
		{
			int oldStars = GetStars(missionNumber);
			if(stars < oldStars)
				return;
			string starKey = string.Empty + envNumber.GetHashCode() + missionNumber.GetHashCode() + "stars".GetHashCode();
			int saveNumber = envNumber.GetHashCode() + missionNumber.GetHashCode() + stars.GetHashCode();
			SaveValue(starKey, saveNumber);
		}
		

		
		
		/// <summary>
		/// Returns the goal count for the current mission, which pairs with the text from
		/// GetMissionInfo. For example, env 3, mission 4 gives 1. Any env outside 1 to 6 or mission
		/// outside 1 to 12, including the initial -1, gives 0.
		/// </summary>
		public int GetMissionCount()
		{
			int count = 0;
			if(envNumber == 1)
			{
				switch (missionNumber) 
				{
					case 1:
					   count = 1000;
						break;
					case 2:
					  count = 15;
						break;
					case 3:
					  count = 2;
						break;
					case 4:
					  count = 8;
						break;
					case 5:
					  count = 2000;
						break;
					case 6:
					  count = 20;
						break;
					case 7:
					  count = 12;
						break;
					case 8:
					  count = 6;
						break;
					case 9:
					  count = 40;
						break;
					case 10:
					  count = 10;
						break;
					case 11:
					  count = 8;
						break;
					case 12:
					  count = 3000;
						break;
				}
			}
			else if(envNumber == 2)
			{
				switch (missionNumber) 
				{
					case 1:
					   count = 20;
						break;
					case 2:
					  count = 2000;
						break;
					case 3:
					  count = 30;
						break;
					case 4:
					  count = 3000;
						break;
					case 5:
					  count = 6;
						break;
					case 6:
					  count = 40;
						break;
					case 7:
					  count = 20;
						break;
					case 8:
					  count = 4;
						break;
					case 9:
					  count = 50;
						break;
					case 10:
					  count = 4000;
						break;
					case 11:
					  count = 60;
						break;
					case 12:
					  count = 70;
						break;
				}
			}
			else if(envNumber == 3)
			{
				switch (missionNumber) 
				{
					case 1:
					   count = 1000;
						break;
					case 2:
					  count = 30;
						break;
					case 3:
					  count = 30;
						break;
					case 4:
					  count = 1;
						break;
					case 5:
					  count = 9;
						break;
					case 6:
					  count = 18;
						break;
					case 7:
					  count = 15;
						break;
					case 8:
					  count = 10;
						break;
					case 9:
					  count = 3000;
						break;
					case 10:
					  count = 22;
						break;
					case 11:
					  count = 40;
						break;
					case 12:
					  count = 4000;
						break;
				}
			}
			else if(envNumber == 4)
			{
				switch (missionNumber) 
				{
					case 1:
					   count = 1000;
						break;
					case 2:
					  count = 10;
						break;
					case 3:
					  count = 20;
						break;
					case 4:
					  count = 25;
						break;
					case 5:
					  count = 15;
						break;
					case 6:
					  count = 20;
						break;
					case 7:
					  count = 10;
						break;
					case 8:
					  count = 1500;
						break;
					case 9:
					  count = 30;
						break;
					case 10:
					  count = 2000;
						break;
					case 11:
					  count = 10;
						break;
					case 12:
					  count = 4000;
						break;
				}
			}
			else if(envNumber == 5)
			{
				switch (missionNumber) 
				{
					case 1:
					   count = 2;
						break;
					case 2:
					  count = 500;
						break;
					case 3:
					  count = 5;
						break;
					case 4:
					  count = 1000;
						break;
					case 5:
					  count = 4;
						break;
					case 6:
					  count = 30;
						break;
					case 7:
					  count = 4;
						break;
					case 8:
					  count = 10;
						break;
					case 9:
					  count = 1500;
						break;
					case 10:
					  count = 4;
						break;
					case 11:
					  count = 2000;
						break;
					case 12:
					  count = 20;
						break;
				}
			}
			else if(envNumber == 6)
			{
				switch (missionNumber) 
				{
					case 1:
					   count = 1;
						break;
					case 2:
					  count = 15;
						break;
					case 3:
					  count = 2;
						break;
					case 4:
					  count = 8;
						break;
					case 5:
					  count = 3000;
						break;
					case 6:
					  count = 20;
						break;
					case 7:
					  count = 12;
						break;
					case 8:
					  count = 6;
						break;
					case 9:
					  count = 3;
						break;
					case 10:
					  count = 10;
						break;
					case 11:
					  count = 8;
						break;
					case 12:
					  count = 4000;
						break;
				}
			}
			return count;
		}
		
		/// <summary>
		/// Returns the title and goal separated by a newline, or an empty string when the env and
		/// mission match no case. When a goal changes here, the matching count in GetMissionCount
		/// must change too.
		/// </summary>
		public string GetMissionInfo()
		{
			string info = string.Empty;
			if(envNumber == 1)
			{
				switch (missionNumber) 
				{
					case 1:
					   info = "Go Tiger\nScore 1000 Points";
						break;
					case 2:
					  info = "Little Nuggets\nSmash 15 Chickens";
						break;
					case 3:
					  info = "Green Thumb\nSmash 2 Tractors";
						break;
					case 4:
					  info = "Race Track\nSmash 8 Horses";
						break;
					case 5:
					  info = "Smash and Dash\nScore 2000 Points";
						break;
					case 6:
					  info = "Gimme a Bucket\nSmash 20 Chickens";
						break;
					case 7:
					  info = "Bareback\nSmash 12 Horses";
						break;
					case 8:
					  info = "Flight Path\nSmash 6 Airplanes";
						break;
					case 9:
					  info = "Smash the Wood\nSmash 40 Trees";
						break;
					case 10:
					  info = "People R People\nSmash 10 People";
						break;
					case 11:
					  info = "Wings\nSmash 8 Airplanes";
						break;
					case 12:
					  info = "3000 Smash Up\nScore 3000 Points";
						break;
				}
			}
			else if(envNumber == 2)
			{
				switch (missionNumber) 
				{
					case 1:
					   info = "Twenty Chaser\nSmash 20 People";
						break;
					case 2:
					  info = "High Score\nScore 2000 Points";
						break;
					case 3:
					  info = "Super Fast\nSmash 30 People";
						break;
					case 4:
					  info = "Super Score\nScore 3000 Points";
						break;
					case 5:
					  info = "Carrrush\nSmash 6 Cars";
						break;
					case 6:
					  info = "Fast Forty\nSmash 40 People";
						break;
					case 7:
					  info = "Woodcutter\nSmash 20 Trees";
						break;
					case 8:
					  info = "Gas Me Up\nSmash 4 Gas Tanks";
						break;
					case 9:
					  info = "Personal Connection\nSmash 50 People";
						break;
					case 10:
					  info = "Mega Score\nScore 4000 Points";
						break;
					case 11:
					  info = "Mad Dash\nSmash 60 People";
						break;
					case 12:
					  info = "Maximum Rush\nSmash 70 People";
						break;
				}
			}
			else if(envNumber == 3)
			{
				switch (missionNumber) 
				{
					case 1:
					   info = "Lets Move\nScore 1000 Points";
						break;
					case 2:
					  info = "Wood Shop\nSmash 30 Trees";
						break;
					case 3:
					  info = "Slam the Metal Box\nSmash 30 Containers";
						break;
					case 4:
					  info = "Train Tracker\nHit the Train";
						break;
					case 5:
					  info = "Tanks Alive!\nSmash 9 Gas Tanks";
						break;
					case 6:
					  info = "Cling Clang\nSmash 18 Signboards";
						break;
					case 7:
					  info = "Chomp Chomp\nSmash 15 People";
						break;
					case 8:
					  info = "Crash and Burn\nSmash 10 Cars";
						break;
					case 9:
					  info = "Slam It Up!\nScore 3000 Points";
						break;
					case 10:
					  info = "Chase Em Down\nSmash 22 People";
						break;
					case 11:
					  info = "I love the Water\nSmash 40 Hydrants";
						break;
					case 12:
					  info = "Score the Four\nScore 4000 Points";
						break;
				}
			}
			else if(envNumber == 4)
			{
				switch (missionNumber) 
				{
					case 1:
					   info = "Quick Draw\nScore 1000 Points";
						break;
					case 2:
					  info = "Is this Detroit?\nSmash 10 Cars";
						break;
					case 3:
					  info = "Warm Blooded\nSmash 20 People";
						break;
					case 4:
					  info = "Leaf me alone\nSmash 25 Trees";
						break;
					case 5:
					  info = "Table Mountain\nSmash 15 Tables";
						break;
					case 6:
					  info = "Don't Sit There\nSmash 20 Chairs";
						break;
					case 7:
					  info = "Shady Pines\nSmash 10 Umbrellas";
						break;
					case 8:
					  info = "Easy Done\nScore 1500 Points";
						break;
					case 9:
					  info = "Chomp Out\nSmash 30 People";
						break;
					case 10:
					  info = "Score 2000 Fast\nScore 2000 Points";
						break;
					case 11:
					  info = "Crate N Gates\nSmash 10 Crates";
						break;
					case 12:
					  info = "Score Maximum\nScore 4000 Points";
						break;
				}
			}
			else if(envNumber == 5)
			{
				switch (missionNumber) 
				{
					case 1:
					   info = "Mr Green Jeans\nSmash 2 Tractors";
						break;
					case 2:
					  info = "Captain 500\nScore 500 Points";
						break;
					case 3:
					  info = "Fox Five\nSmash 5 People";
						break;
					case 4:
					  info = "Score 1000\nScore 1000 Points";
						break;
					case 5:
					  info = "Weed Puller\nSmash 4 Tractors";
						break;
					case 6:
					  info = "Wooden Spoons\nSmash 30 Trees";
						break;
					case 7:
					  info = "Steak Out\nSmash 4 Grills";
						break;
					case 8:
					  info = "Chaser Runner\nSmash 10 People";
						break;
					case 9:
					  info = "Score 1.5K\nScore 1500 Points";
						break;
					case 10:
					  info = "Four Horseman\nSmash 4 Horses";
						break;
					case 11:
					  info = "Score 2000\nScore 2000 Points";
						break;
					case 12:
					  info = "20-20 Vision\nSmash 20 People";
						break;
				}
			}
			else if(envNumber == 6)
			{
				switch (missionNumber) 
				{
					case 1:
					   info = "Who are You?\nFind 1 Tiger";
						break;
					case 2:
					  info = "Little Guys\nSmash 15 Chickens";
						break;
					case 3:
					  info = "My Territory\nSmash 2 Tigers";
						break;
					case 4:
					  info = "Race Around\nSmash 8 Horses";
						break;
					case 5:
					  info = "Smash and Dash\nScore 3000 Points";
						break;
					case 6:
					  info = "Chicken Runner\nSmash 20 Chickens";
						break;
					case 7:
					  info = "Horse of Course\nSmash 12 Horses";
						break;
					case 8:
					  info = "Flight Missions\nSmash 6 Airplanes";
						break;
					case 9:
					  info = "It's All Mine\nScore 3 Tigers";
						break;
					case 10:
					  info = "People R People\nSmash 10 People";
						break;
					case 11:
					  info = "Wing Nut\nSmash 8 Airplanes";
						break;
					case 12:
					  info = "3000 Final\nScore 4000 Points";
						break;
				}
			}
			return info;
		}
		
		/// <summary>
		/// Env 5 starts at 60 seconds and every other env at 180, and pro adds 60 seconds. So env 5
		/// in pro gives 120, and env 2 in the free build gives 180.
		/// </summary>
		public int GetMissionTime()
		{
			int time = 180;
			if(envNumber == 5)
			  time = 60;
			if(isProVersion)
			   time += 60;
			return time;
		}
		
		
		/// <summary>
		/// Only the major version of the OS string is parsed. For example, "7.1" gives 7 and
		/// "10.3" gives 10. If parsing fails, TryParse sets value to 0.
		/// </summary>
		public float iOSVersion
		{
		  get 
		 {
			float value = -1;
		    string version = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
		    float.TryParse(version.Split('.')[0], out value);
		    return value;
		 }
		
		}
		
		
		/// <summary>
		/// Reads the encoded store, which is separate from the plain "HighestScore" value used by
		/// GetScore.
		/// </summary>
		public int GetHighScore()
		{
			return GetValue(highScoreKey);
		}
		
		/// <summary>
		/// Zero and negative scores are ignored, and only a strictly higher score is saved.
		/// </summary>
		public bool SetHighScore(int score)
		{
			if(score > 0)
			{
				if(score > GetHighScore())
				{
					SaveValue(highScoreKey, score);
				 return true;
				}
			}
			return false;
		}

		/// <summary>
		/// One level per 1,000 total points, starting at 1. For example, 2,500 gives 3, 999 gives
		/// 1, and 0 returns 1 early.
		/// </summary>
		public int GetLevel()
		{
			int l = 0;
			int score = GetTotalScore();
			if(score == 0)
				return 1;
			l = score / 1000 + 1;
			if(l <= 1)
				l = 1;
			return l;
			
		}
		
		
		public int GetTotalScore()
		{
			return GetValue(totalScoreKey);
		}
		
		/// <summary>
		/// Adds the round score to the stored total before checking. An achievement is submitted
		/// only when the new total lands inside a 1,000-wide band. For example, 99,600 plus 700
		/// gives 100,300, which hits the 100K band.
		/// </summary>
		public void SetTotalScore(int score)
		{
			score += GetTotalScore();
			SaveValue(totalScoreKey, score);
			if(score >= 500000 && score <= 501000)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.tiger.rampage.score500000", true);
				if(!isAmazon)
				PlayGameServices.unlockAchievement("YOUR_GPG_ACHIEVEMENT_SCORE_500K", true);
			}
			else if(score >= 200000 && score <= 201000)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.tiger.rampage.score200000", true);
				if(!isAmazon)
				 PlayGameServices.unlockAchievement("YOUR_GPG_ACHIEVEMENT_SCORE_200K", true);
			}
			else if(score >= 100000 && score <= 101000)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.tiger.rampage.score100000", true);
				if(!isAmazon)
				 PlayGameServices.unlockAchievement("YOUR_GPG_ACHIEVEMENT_SCORE_100K", true);
			}
		}
		
		public int GetTotalKills()
		{
			return GetValue(totalKillsKey);
		}
		
		/// <summary>
		/// Play Games achievements step up by this round's kills before the stored total is added.
		/// The Game Center achievements check the new total against the bands 100 to 130 and 500 to
		/// 600. The total is saved last.
		/// </summary>
		public void SetTotalKills(int kills)
		{
			IncrementAndroidAchievmentCount("YOUR_GPG_ACHIEVEMENT_TOTAL_KILLS_5000", kills);
			IncrementAndroidAchievmentCount("YOUR_GPG_ACHIEVEMENT_TOTAL_KILLS_20000", kills);
			kills += GetTotalKills();
			if(kills >= 500 && kills <= 600)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.tiger.rampage.smash500", true);
			}
			else if(kills >= 100 && kills <= 130)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.tiger.rampage.smash100", true);
			}
			SaveValue(totalKillsKey, kills);
		}
		
		/// <summary>
		/// Runs only on Android builds that are not Amazon. The round's kills are passed as the
		/// increment step.
		/// </summary>
		private void IncrementAndroidAchievmentCount(string key, int kills)
		{
			// Checks isAmazon through SharedController rather than this instance.
			if(Application.platform == RuntimePlatform.Android && !SharedController().isAmazon)
			{
				PlayGameServices.incrementAchievement(key, kills);
			}
		}
		
		public int GetTotalRainmaker()
		{
			return GetValue(rainMakerKey);
		}
		
		/// <summary>
		/// Stores the argument plus one, not the saved value plus one. Passing 4, such as the value
		/// read from GetTotalRainmaker, saves 5. SetTotalSnowman below works the same way.
		/// </summary>
		public void SetTotalRainmaker(int rains)
		{
			rains++;
			print ("rains= " + rains);
			SaveValue(rainMakerKey, rains);
		}
		
		public int GetTotalSnowman()
		{
			return GetValue(snowManKey);
		}
		
		public void SetTotalSnowman(int snowMan)
		{
			snowMan++;
			SaveValue(snowManKey, snowMan);
		}
		
		
		/// <summary>
		/// The PlayerPrefs key is the name followed by its hash. The stored text is the name's
		/// hash, the value, and the value again (an int's own hash), joined by '$'. Value 5 is
		/// therefore stored as "&lt;hash&gt;$5$5". GetValue reads back only the middle field.
		/// </summary>
		private void SaveValue(string key, int value)
		{
			string sKey = key + key.GetHashCode();
			string saveValue = key.GetHashCode() + "$" + value + "$" + value.GetHashCode();
			PlayerPrefs.SetString(sKey, saveValue);
			PlayerPrefs.Save();
		}
		
		/// <summary>
		/// A missing key gives an empty string, and Split then yields one element, so the result is
		/// 0. A middle field that is not numeric also gives 0 through TryParse.
		/// </summary>
		private int GetValue(string key)
		{
			string sKey = key + key.GetHashCode();
			
			string val = PlayerPrefs.GetString(sKey);
			string[] decodeVal = val.Split(new char[]{'$'});
			int returnVal = 0;
			if(decodeVal.Length <= 1)
			   returnVal = 0;
			else
			   int.TryParse(decodeVal[1], out returnVal);
			return returnVal;
		}

		/// <summary>
		/// Time is measured in Unix seconds. With no saved timestamp, energy starts at 8 and the
		/// clock starts. Example with refillTime 480: 1,000 seconds since the stamp and 3 stored
		/// gives 3 + 2 = 5, and the stamp moves to now, so the leftover 40 seconds are not carried
		/// over. Within one refillTime nothing is written.
		/// </summary>
		public int GetEnergyCount()
		{		
			int energyCount = 0;
			System.TimeSpan ts = System.DateTime.UtcNow.Subtract(new System.DateTime(1970,1,1,0,0,0));
			int time = (int)ts.TotalSeconds;
			int lastTime = GetValue(lastTimeKey);
			if(lastTime == 0)
			{
				energyCount = 8;
				SaveValue(energyKey, 8);
				SaveValue(lastTimeKey, time);
			}
			else
			{
				int diff = time - lastTime;
				energyCount = GetValue(energyKey);
				if(diff > refillTime)
				{
					int val = diff / refillTime;
					energyCount += val;
					if(energyCount > 8)
					 energyCount = 8;
					SaveValue(energyKey, energyCount);
					SaveValue(lastTimeKey, time);
				}
			}
			return energyCount;
		}
		
		/// <summary>
		/// Sets energy to 8 and restarts the clock, then refreshes the energy display. In the main
		/// menu scene, this requires a MainMenu object carrying MainMenuScript.
		/// </summary>
		void SetFullEnergy()
		{
			System.TimeSpan ts = System.DateTime.UtcNow.Subtract(new System.DateTime(1970,1,1,0,0,0));
			int time = (int)ts.TotalSeconds;
			SaveValue(energyKey, 8);
			SaveValue(lastTimeKey, time);
			if(Application.loadedLevelName.Equals("MainMenuScene"))
			{
				GameObject.Find("MainMenu").GetComponent<MainMenuScript>().UpdateEnergy();
			}
			else if(Application.loadedLevelName.Contains("GamePlay"))
			{
				GameController.SharedController().UpdateEnergy();
			}
		}
		
		/// <summary>
		/// Values above 8 are cut to 8; there is no lower bound. Like SetFullEnergy, it restarts
		/// the clock and refreshes the display.
		/// </summary>
		public void SetCustomEnergy(int energy)
		{
			if(energy > 8)
				energy = 8;
			System.TimeSpan ts = System.DateTime.UtcNow.Subtract(new System.DateTime(1970,1,1,0,0,0));
			int time = (int)ts.TotalSeconds;
			SaveValue(energyKey, energy);
			SaveValue(lastTimeKey, time);
			if(Application.loadedLevelName.Equals("MainMenuScene"))
			{
				GameObject.Find("MainMenu").GetComponent<MainMenuScript>().UpdateEnergy();
			}
			else if(Application.loadedLevelName.Contains("GamePlay"))
			{
				GameController.SharedController().UpdateEnergy();
			}
		}
		
		/// <summary>
		/// The clock is stamped before GetEnergyCount is called. That call therefore sees a
		/// near-zero gap and returns the stored count unchanged, and the gain computed here is
		/// added to it and capped at 8.
		/// </summary>
		public void UpdateEnergy()
		{
			System.TimeSpan ts = System.DateTime.UtcNow.Subtract(new System.DateTime(1970,1,1,0,0,0));
			int time = (int)ts.TotalSeconds;
			int lastTime = GetValue(lastTimeKey);
			int diff = time - lastTime;
			if(diff > refillTime)
			{
				SaveValue(lastTimeKey, time);
				int energyGen = diff / refillTime;
				int newValue = GetEnergyCount() + energyGen;
				if(newValue > 8)
				  newValue = 8;
				SaveValue(energyKey, newValue);
				SaveValue(lastTimeKey, time);
			}
		}
		
		/// <summary>
		/// Spending from full restarts the clock, so the first refill is measured from this spend.
		/// At 0, energy stays 0 and the method returns false, yet it still saves and reschedules
		/// the notification.
		/// </summary>
		public bool DecreaseEnergy()
		{
			int energy = GetEnergyCount();
			if(energy == 8)
			{
				//start timing
				System.TimeSpan ts = System.DateTime.UtcNow.Subtract(new System.DateTime(1970,1,1,0,0,0));
				int time = (int)ts.TotalSeconds;
				SaveValue(lastTimeKey, time);
			}
			energy--;
			bool isCanPlay = true;
			if( energy < 0)
			{
				energy = 0;
				isCanPlay = false;
			}
			SaveValue(energyKey, energy);
			ScheduleLocalNotification();
			return isCanPlay;
		}
		
		/// <summary>
		/// Seconds since the last stamp. With no stamp saved, this is the full Unix time.
		/// </summary>
		public int GetTimeDiff()
		{
			System.TimeSpan ts = System.DateTime.UtcNow.Subtract(new System.DateTime(1970,1,1,0,0,0));
			int time = (int)ts.TotalSeconds;
			int lastTime = GetValue(lastTimeKey);
			return time - lastTime;
		}
		
		/// <summary>
		/// Time until energy is full again. Example with refillTime 480, energy 5 and 100 seconds
		/// elapsed: 3 units are needed, so the time is 2 × 480 + 380 = 1,340 seconds. With one unit
		/// needed it is 380 seconds.
		/// </summary>
		void ScheduleLocalNotification()
		{
			int energy = GetEnergyCount();
			int numberRequired = 8 - energy;
			float notificationTimeToFire = 0;
			if(numberRequired == 1)
			{
				notificationTimeToFire = refillTime - GetTimeDiff();
			}
			else
			{
				notificationTimeToFire = (numberRequired-1) * refillTime;
				notificationTimeToFire += refillTime - GetTimeDiff();
			}
			print ("add notification for energyRefill= " + (numberRequired) + " after time in seconds= " + notificationTimeToFire);
			AddNotification(notificationTimeToFire, "Get in the game! Your energy is full. Play now to improve your world ranking");
		}
		
		/// <summary>
		/// Cancels every pending local notification first, so only the latest one stays scheduled.
		/// fireDate uses local time.
		/// </summary>
		void AddNotification(float time, string message)
		{
			NotificationServices.CancelAllLocalNotifications();
			LocalNotification notification = new LocalNotification();
			notification.fireDate = System.DateTime.Now.AddSeconds(time);
			notification.alertBody = message;
			NotificationServices.ScheduleLocalNotification(notification);
		}
		
		/// <summary>
		/// Loads the prefab "Window" plus the number from Resources, initialises it with the type,
		/// and centres it at 1.3 scale under the object tagged CenterAnchor. That tagged object
		/// must exist in the current scene.
		/// </summary>
		public void CreateWindow(Window.WindowType type, int num)
		{
			GameObject obj = Instantiate(Resources.Load("Window" + num)) as GameObject;
			Window window = obj.GetComponent<Window>();
			window.Init(type);
			obj.transform.parent = GameObject.FindWithTag("CenterAnchor").transform;
			obj.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
			obj.transform.localPosition = Vector3.zero;
		}
		
		public void CheckForChartboostVideo()
		{
		  StartCoroutine(CheckVideo());
		}
		
		/// <summary>
		/// A counter under "CBVideo" cycles from 0 to 4. At 0 the Window2 video-ad window opens; at
		/// 1 to 4 ShowChartboost is called; after 4 the counter wraps to 0. In pro builds nothing
		/// happens and the counter is left alone.
		/// </summary>
		IEnumerator CheckVideo()
		{
			yield return new WaitForSeconds(0.5f);
			if(!isProVersion)
			{
			 int val = PlayerPrefs.GetInt("CBVideo");
			 if(val == 0)
			 {
			    CreateWindow(Window.WindowType.kVideoAd, 2);
			 }
			 else
			 {
				AdManager.SharedController().ShowChartboost();
			 }
		     val++;
		     if(val == 5)
		       val = 0;
		     PlayerPrefs.SetInt("CBVideo", val);
		     PlayerPrefs.Save();
			}
		}
	}
