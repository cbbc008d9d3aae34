/*
 * Exercises Controller, the object that MainMenuScene loads and that stays shared across scene
 * loads, through the Game helper. Each test calls Game.Start to reset the engine, PlayerPrefs and
 * the fake services, then checks edition ids, sign-in and leaderboard ranks, round submission,
 * energy refill and notices, stored progress, missions, scene loading, video windows and iOS
 * version parsing. Leaderboards are seeded straight into PlayGameServices.leaderboards through
 * Board, and the private members isChecked and CompletePurchase are reached by reflection. The
 * tests share static singletons, so they run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ControllerTests
{
	/// <summary>
	/// The free edition on the default Linux platform uses the free ids and a 480 s refill. Loading
	/// two more scenes keeps the first Controller as the shared one and leaves one Controller and
	/// one AdManager, so any copy a scene load brings is removed.
	/// </summary>
	[Fact]
	public void C1_FreeEditionSetsItsIdsAndASecondControllerDestroysItself()
	{
		Controller controller = Game.Start();
		Assert.Equal("free.highscore", Controller.highScoreId);
		Assert.Equal("free.totalkills", Controller.totalKillingsId);
		Assert.Equal("android.free.energyrefill", Controller.energyRefillId);
		Assert.Equal("org.example.goat.free", Controller.androidPackageName);
		Assert.Equal(480, controller.refillTime);

		Game.Load("ProfileScene");
		Game.Load("MainMenuScene");
		Assert.Same(controller, Controller.SharedController());
		Assert.Single(Game.All<Controller>());
		Assert.Single(Game.All<AdManager>());
	}

	/// <summary>
	/// An isAmazon build started on iPhone sets isProVersion, so it gets the pro ids and the
	/// shorter 360 s refill.
	/// </summary>
	[Fact]
	public void C1_AmazonBuildCountsAsPro()
	{
		Controller controller = Game.Start(RuntimePlatform.IPhonePlayer, isAmazon: true);
		Assert.True(controller.isProVersion);
		Assert.Equal("pro.highscore", Controller.highScoreId);
		Assert.Equal("pro.energyrefill", Controller.energyRefillId);
		Assert.Equal("100000002", Controller.iosAppId);
		Assert.Equal(360, controller.refillTime);
	}

	/// <summary>
	/// Seeds one leaderboard entry, creating the board's dictionary on first use; a second call for
	/// the same player overwrites the value.
	/// </summary>
	static void Board(string board, string player, long value)
	{
		if (!PlayGameServices.leaderboards.ContainsKey(board))
			PlayGameServices.leaderboards[board] = new Dictionary<string, long>();
		PlayGameServices.leaderboards[board][player] = value;
	}

	/// <summary>
	/// Sign-in is delayed: nothing has run at 0.1 s, and one authentication has run by 0.3 s. Ranks
	/// count the entries above the player: high score has rival 9000 over 500, so rank 2; kills has
	/// only the player, so rank 1; total score has 9000 and 8000 over 100, so rank 3. RankLabel in
	/// the main menu shows the high-score rank.
	/// </summary>
	[Fact]
	public void C2_AndroidSignInReadsTheThreeRanksIntoTheScene()
	{
		Game.Start(RuntimePlatform.Android);
		Board("board-high-score", "rival", 9000);
		Board("board-high-score", PlayGameServices.LocalPlayerId, 500);
		Board("board-total-kills", PlayGameServices.LocalPlayerId, 40);
		Board("board-total-score", "rival", 9000);
		Board("board-total-score", "third", 8000);
		Board("board-total-score", PlayGameServices.LocalPlayerId, 100);
		Engine.Run(0.1f);
		Assert.Equal(0, PlayGameServices.authenticationCount);
		Engine.Run(0.2f);

		Assert.Equal(1, PlayGameServices.authenticationCount);
		Assert.Equal("Rank: 2", GameObject.Find("RankLabel").GetComponent<UILabel>().text);
		Game.Load("ProfileScene");
		Assert.Equal("High score rank: 2", GameObject.Find("HighScoreRankLabel").GetComponent<UILabel>().text);
		Assert.Equal("Kills rank: 1", GameObject.Find("KillsRankLabel").GetComponent<UILabel>().text);
		Assert.Equal("Total score rank: 3", GameObject.Find("TotalScoreRankLabel").GetComponent<UILabel>().text);
	}

	/// <summary>
	/// A plain network error gives one sign-in attempt, and "Unknown error" gives one retry, so two
	/// attempts. The third start with "Unknown error" gets no retry, so the retry happens once
	/// until isChecked is cleared again.
	/// </summary>
	[Fact]
	public void C2_UnknownErrorRetriesSignInOnceOnly()
	{
		// isChecked is a private static that Game.Start does not reset, so it is cleared here to
		// keep earlier tests from leaking in.
		typeof(Controller).GetField("isChecked", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Game.Start(RuntimePlatform.Android);
		PlayGameServices.authenticationError = "Network error";
		Engine.Run(0.3f);
		Assert.Equal(1, PlayGameServices.authenticationCount);

		Game.Start(RuntimePlatform.Android);
		PlayGameServices.authenticationError = "Unknown error";
		Engine.Run(0.3f);
		Assert.Equal(2, PlayGameServices.authenticationCount);

		Game.Start(RuntimePlatform.Android);
		PlayGameServices.authenticationError = "Unknown error";
		Engine.Run(0.3f);
		Assert.Equal(1, PlayGameServices.authenticationCount);
	}

	/// <summary>
	/// Round values are merged with the stored board values. High score keeps the larger of 200 and
	/// 300. Kills add up, 50 + 2 = 52, and total score adds up, 1000 + 300 = 1300. The ranks read
	/// back count entries above the player: the rival's 900 kills give rank 2, and PageSize rivals
	/// at 2000 or more put the player at PageSize + 1.
	/// </summary>
	[Fact]
	public void C3_AndroidRoundAddsToThePlayersStoredBoardValues()
	{
		Game.Start(RuntimePlatform.Android);
		Board("board-high-score", PlayGameServices.LocalPlayerId, 200);
		Board("board-total-kills", "rival", 900);
		Board("board-total-kills", PlayGameServices.LocalPlayerId, 50);
		Board("board-total-score", PlayGameServices.LocalPlayerId, 1000);
		// Fills one whole page with higher total scores, so the player's entry lies just past it.
		for (int i = 0; i < PlayGameServices.PageSize; i++)
			Board("board-total-score", "rival" + i, 2000 + i);
		Engine.Run(0.3f);
		GameController game = Game.Round(1);
		game.UpdateScore(300, "cow");
		game.IncreaseKillings();
		game.IncreaseKillings();
		Game.EndClock(game);

		Assert.Equal(300, PlayGameServices.leaderboards["board-high-score"][PlayGameServices.LocalPlayerId]);
		Assert.Equal(52, PlayGameServices.leaderboards["board-total-kills"][PlayGameServices.LocalPlayerId]);
		Assert.Equal(1300, PlayGameServices.leaderboards["board-total-score"][PlayGameServices.LocalPlayerId]);
		Assert.Equal(2, KTGameCenter.SharedCenter().killingsRank);
		Assert.Equal(PlayGameServices.PageSize + 1, KTGameCenter.SharedCenter().totalScoreRank);
	}

	/// <summary>
	/// With no stored entry, the player's round counts alone (1 kill, 400 score), and the other
	/// player's entry is left as it was.
	/// </summary>
	[Fact]
	public void C3_AndroidPlayerWithNoEntrySubmitsTheRoundAlone()
	{
		Game.Start(RuntimePlatform.Android);
		Board("board-total-kills", "rival", 900);
		Engine.Run(0.3f);
		GameController game = Game.Round(2);
		game.UpdateScore(400, "tree");
		game.IncreaseKillings();
		Game.EndClock(game);

		Assert.Equal(1, PlayGameServices.leaderboards["board-total-kills"][PlayGameServices.LocalPlayerId]);
		Assert.Equal(900, PlayGameServices.leaderboards["board-total-kills"]["rival"]);
		Assert.Equal(400, PlayGameServices.leaderboards["board-total-score"][PlayGameServices.LocalPlayerId]);
	}

	/// <summary>
	/// On iPhone the values go to KTGameCenter scores keyed by the edition ids. High score is the
	/// best round, 200 of 100 and 200. Kills and total score sum both rounds, 2 and 300.
	/// PlayGameServices gets nothing.
	/// </summary>
	[Fact]
	public void C3_IPhoneRoundsGoThroughKTGameCenter()
	{
		Game.Start(RuntimePlatform.IPhonePlayer);
		for (int round = 1; round <= 2; round++)
		{
			GameController game = Game.Round(1);
			game.UpdateScore(round * 100, "cow");
			game.IncreaseKillings();
			Game.EndClock(game);
		}
		Dictionary<string, long> scores = KTGameCenter.SharedCenter().scores;
		Assert.Equal(200, scores["free.highscore"]);
		Assert.Equal(2, scores["free.totalkills"]);
		Assert.Equal(300, scores["free.totalscore"]);
		Assert.Empty(PlayGameServices.leaderboards);
	}

	/// <summary>
	/// An isAmazon Android build neither reads ranks, so highScoreRank stays 0, nor submits: the
	/// seeded 500 stays although the round scored 1000. No other board appears, and no achievement
	/// is unlocked or stepped.
	/// </summary>
	[Fact]
	public void AmazonBuildStaysOutOfPlayGames()
	{
		Game.Start(RuntimePlatform.Android, isAmazon: true);
		Board("board-high-score", PlayGameServices.LocalPlayerId, 500);
		Engine.Run(0.3f);
		Assert.Equal(0, KTGameCenter.SharedCenter().highScoreRank);

		GameController game = Game.Round(1);
		game.UpdateScore(1000, "cow");
		Game.EndClock(game);
		Assert.Equal(500, PlayGameServices.leaderboards["board-high-score"][PlayGameServices.LocalPlayerId]);
		Assert.Single(PlayGameServices.leaderboards);
		Assert.Empty(PlayGameServices.unlockedAchievements);
		Assert.Empty(PlayGameServices.achievementSteps);
	}

	/// <summary>
	/// Without paysForTests the purchase leaves energy and EnergyLabel at 2. With it, one purchase
	/// refills to the maximum of 8 and updates the label.
	/// </summary>
	[Fact]
	public void C4_RefillPurchaseFailsUnpaidAndAPaidOneFillsTheEnergy()
	{
		Controller controller = Game.Start(RuntimePlatform.IPhonePlayer);
		Engine.Run(1.1f);
		controller.SetCustomEnergy(2);
		controller.PurchaseEnergy();
		Assert.Equal(2, controller.GetEnergyCount());
		Assert.Equal("Energy: 2", GameObject.Find("EnergyLabel").GetComponent<UILabel>().text);

		KTInApp.SharedController().paysForTests = true;
		controller.PurchaseEnergy();
		Assert.Equal(8, controller.GetEnergyCount());
		Assert.Equal("Energy: 8", GameObject.Find("EnergyLabel").GetComponent<UILabel>().text);
	}

	/// <summary>
	/// Energy starts at the maximum of 8, and each spend takes one. Spending schedules a local
	/// notice for when the bar is full again: two missing points at 480 s each is 960 s, checked
	/// with a few seconds of slack.
	/// </summary>
	[Fact]
	public void C5_EnergyStartsFullAndSpendingSchedulesTheFullNotice()
	{
		Controller controller = Game.Start();
		Assert.Equal(8, controller.GetEnergyCount());
		Assert.True(controller.DecreaseEnergy());
		Assert.True(controller.DecreaseEnergy());
		Assert.Equal(6, controller.GetEnergyCount());

		// Assert.Single also shows that the two spends leave one scheduled notice, not one per
		// spend.
		LocalNotification notice = Assert.Single(NotificationServices.scheduledLocalNotifications);
		Assert.StartsWith("Get in the game! Your energy is full.", notice.alertBody);
		Assert.InRange((notice.fireDate - DateTime.Now).TotalSeconds, 955, 961);
	}

	/// <summary>
	/// Refill adds one point per full refill time. 1000 s at 480 s gives two points (960 s), so 3
	/// becomes 5. Re-aging the clock to 479 s, just under one refill time, adds none.
	/// SetCustomEnergy clamps 12 to 8, and a long wait never takes 7 above 8.
	/// </summary>
	[Fact]
	public void C5_EnergyComesBackOnePointARefillTimeUpToEight()
	{
		Controller controller = Game.Start();
		controller.SetCustomEnergy(3);
		Game.AgeEnergyClock(controller, 1000);
		Assert.Equal(5, controller.GetEnergyCount());
		Game.AgeEnergyClock(controller, 479);
		Assert.Equal(5, controller.GetEnergyCount());

		controller.SetCustomEnergy(12);
		Assert.Equal(8, controller.GetEnergyCount());
		controller.SetCustomEnergy(7);
		Game.AgeEnergyClock(controller, 10000);
		Assert.Equal(8, controller.GetEnergyCount());
	}

	/// <summary>
	/// UpdateEnergy uses up the elapsed time: energy becomes 5 and GetTimeDiff is back near 0, so
	/// the same 1000 s is not counted again.
	/// </summary>
	[Fact]
	public void C5_UpdateEnergyCountsTheTimeGoneOnce()
	{
		Controller controller = Game.Start();
		controller.SetCustomEnergy(3);
		Game.AgeEnergyClock(controller, 1000);
		controller.UpdateEnergy();
		Assert.Equal(5, controller.GetEnergyCount());
		Assert.InRange(controller.GetTimeDiff(), 0, 2);
	}

	/// <summary>
	/// DecreaseEnergy returns false and leaves energy at 0 when nothing is left. From 1 the first
	/// spend succeeds and the next is refused.
	/// </summary>
	[Fact]
	public void C5_SpendingAtZeroIsRefused()
	{
		Controller controller = Game.Start();
		controller.SetCustomEnergy(0);
		Assert.False(controller.DecreaseEnergy());
		Assert.Equal(0, controller.GetEnergyCount());
		controller.SetCustomEnergy(1);
		Assert.True(controller.DecreaseEnergy());
		Assert.False(controller.DecreaseEnergy());
	}

	/// <summary>
	/// Pro refill is 360 s. From 6, with 100 s already gone toward the next point, spending to 5
	/// leaves three points to refill: 3 × 360 − 100 = 980 s, written as 2 × 360 + 260.
	/// </summary>
	[Fact]
	public void C5_NoticeFiresWhenTheBarIsFullAgain()
	{
		Controller controller = Game.Start(isProVersion: true);
		controller.SetCustomEnergy(6);
		Game.AgeEnergyClock(controller, 100);
		controller.DecreaseEnergy();
		LocalNotification notice = Assert.Single(NotificationServices.scheduledLocalNotifications);
		Assert.InRange((notice.fireDate - DateTime.Now).TotalSeconds, 2 * 360 + 260 - 3, 2 * 360 + 260 + 1);
	}

	/// <summary>
	/// SetHighScore returns true only for a higher score, so 600 and 0 after 700 are refused.
	/// SetTotalScore and SetTotalKills add to the stored totals: 1500 + 1000 = 2500 gives level 3,
	/// and 120 kills reports 100 for smash100. The rainmaker and snowman getters read one more than
	/// the value set. SetScore returns false when the value is unchanged. Unlocking level 3 opens
	/// no other level.
	/// </summary>
	[Fact]
	public void C6_ProgressIsKeptThroughTheControllersGetters()
	{
		Controller controller = Game.Start();
		Assert.True(controller.SetHighScore(700));
		Assert.False(controller.SetHighScore(600));
		Assert.False(controller.SetHighScore(0));
		Assert.Equal(700, controller.GetHighScore());

		Assert.Equal(1, controller.GetLevel());
		controller.SetTotalScore(1500);
		controller.SetTotalScore(1000);
		Assert.Equal(2500, controller.GetTotalScore());
		Assert.Equal(3, controller.GetLevel());

		controller.SetTotalKills(120);
		Assert.Equal(120, controller.GetTotalKills());
		Assert.Equal(100, KTGameCenter.SharedCenter().achievements["grp.com.tiger.rampage.smash100"]);

		controller.SetTotalRainmaker(4);
		controller.SetTotalSnowman(6);
		Assert.Equal(5, controller.GetTotalRainmaker());
		Assert.Equal(7, controller.GetTotalSnowman());

		Assert.True(controller.SetScore(50));
		Assert.False(controller.SetScore(50));
		Assert.Equal(50, controller.GetScore());

		Assert.False(controller.GetRiderValue());
		controller.SetRiderValue(true);
		Assert.True(controller.GetRiderValue());

		Assert.False(controller.IsLevelUnlocked(3));
		controller.UnlockLevel(3);
		Assert.True(controller.IsLevelUnlocked(3));
		Assert.False(controller.IsLevelUnlocked(4));

		Assert.False(controller.IsUnlimitedDynamitePurchased());
		Assert.False(controller.IsUnlimitedTimePurchased());
		// CompletePurchase is private, so it is invoked by reflection; product 2 marks only
		// unlimited time as bought.
		typeof(Controller).GetMethod("CompletePurchase", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(controller, new object[] { 2 });
		Assert.True(controller.IsUnlimitedTimePurchased());
		Assert.False(controller.IsUnlimitedDynamitePurchased());
	}

	/// <summary>
	/// Achievements fire only for certain totals, as these traces show. Totals of 99999 and then
	/// 101001 unlock nothing, while adding 99499 to reach 200500 unlocks the 200K achievement on
	/// both services. Kills of 99 and then 139 miss smash100, and adding 400 to reach 539 reports
	/// smash500.
	/// </summary>
	[Fact]
	public void C6_ScoreAndKillAchievementsFireOnlyInsideTheirWindows()
	{
		Controller controller = Game.Start(RuntimePlatform.Android);
		controller.SetTotalScore(99999);
		controller.SetTotalScore(1002);
		Assert.Empty(PlayGameServices.unlockedAchievements);
		controller.SetTotalScore(99499);
		Assert.Contains("YOUR_GPG_ACHIEVEMENT_SCORE_200K", PlayGameServices.unlockedAchievements);
		Assert.Contains("grp.com.tiger.rampage.score200000", KTGameCenter.SharedCenter().achievements.Keys);

		controller.SetTotalKills(99);
		controller.SetTotalKills(40);
		Assert.False(KTGameCenter.SharedCenter().achievements.ContainsKey("grp.com.tiger.rampage.smash100"));
		controller.SetTotalKills(400);
		Assert.True(KTGameCenter.SharedCenter().achievements.ContainsKey("grp.com.tiger.rampage.smash500"));
	}

	/// <summary>
	/// On Android each SetTotalKills call adds that amount as steps to both incremental kill
	/// achievements, so two calls of 10 give 20 steps each, matching the stored total.
	/// </summary>
	[Fact]
	public void C6_AndroidKillStepsAddEachRoundsKills()
	{
		Controller controller = Game.Start(RuntimePlatform.Android);
		controller.SetTotalKills(10);
		controller.SetTotalKills(10);
		Assert.Equal(20, PlayGameServices.achievementSteps["YOUR_GPG_ACHIEVEMENT_TOTAL_KILLS_5000"]);
		Assert.Equal(20, PlayGameServices.achievementSteps["YOUR_GPG_ACHIEVEMENT_TOTAL_KILLS_20000"]);
		Assert.Equal(20, controller.GetTotalKills());
	}

	/// <summary>
	/// Mission unlocks and stars are stored per envNumber. Mission 1 is open everywhere, while
	/// unlocking mission 2 in world 2 leaves it locked in world 3. SetStars writes for
	/// missionNumber and keeps the best, so 2 then 1 stays 2. Mission 4 of world 3 targets 3000
	/// points in 180 s; world 5 gives 60 s, or 120 s for pro.
	/// </summary>
	[Fact]
	public void C7_MissionsUnlockPerWorldAndKeepTheirBestStars()
	{
		Controller controller = Game.Start();
		controller.envNumber = 2;
		Assert.True(controller.IsMissionUnlocked(1));
		Assert.False(controller.IsMissionUnlocked(2));
		controller.UnlockMission(2);
		Assert.True(controller.IsMissionUnlocked(2));
		controller.envNumber = 3;
		Assert.False(controller.IsMissionUnlocked(2));

		controller.missionNumber = 4;
		Assert.Equal(0, controller.GetStars(4));
		controller.SetStars(2);
		controller.SetStars(1);
		Assert.Equal(2, controller.GetStars(4));
		controller.SetStars(3);
		Assert.Equal(3, controller.GetStars(4));
		controller.envNumber = 2;
		Assert.Equal(0, controller.GetStars(4));

		Assert.Equal(3000, controller.GetMissionCount());
		Assert.Equal("Super Score\nScore 3000 Points", controller.GetMissionInfo());
		Assert.Equal(180, controller.GetMissionTime());
		controller.envNumber = 5;
		Assert.Equal(60, controller.GetMissionTime());
		controller.isProVersion = true;
		Assert.Equal(120, controller.GetMissionTime());
	}

	/// <summary>
	/// StartGamePlay loads GamePlayScene followed by the level number. One engine step makes the
	/// load happen, and the Controller outlives it alongside the new GameController.
	/// </summary>
	[Fact]
	public void C8_StartGamePlayLoadsThatLevel()
	{
		Controller controller = Game.Start();
		controller.StartGamePlay(3);
		Engine.Step(0);
		Assert.Equal("GamePlayScene3", Application.loadedLevelName);
		Assert.NotNull(GameController.SharedController());
		Assert.Same(controller, Controller.SharedController());
	}

	/// <summary>
	/// Across six free rounds the video window opens after rounds 1 and 6, so every fifth round.
	/// One AdManager counter rises every round (6), and the other rises in each of the four rounds
	/// without the window. The window hangs under CenterAnchor. A pro round shows no window and
	/// leaves the second counter at 0.
	/// </summary>
	[Fact]
	public void C9_FreeEditionShowsTheVideoWindowEveryFifthRound()
	{
		Game.Start();
		for (int round = 1; round <= 6; round++)
		{
			PlayOutRound();
			Assert.Equal(round == 1 || round == 6, Game.All<Window>().Length == 1);
		}
		Assert.Equal(4, AdManager.SharedController().chartboostCount);
		Assert.Equal(6, AdManager.SharedController().leadboltCount);
		Window window = Game.All<Window>()[0];
		Assert.Equal(Window.WindowType.kVideoAd, window.windowType);
		Assert.Equal("CenterAnchor", window.transform.parent.name);

		Game.Start(isProVersion: true);
		PlayOutRound();
		Assert.Empty(Game.All<Window>());
		Assert.Equal(0, AdManager.SharedController().chartboostCount);
	}

	/// <summary>
	/// Plays a level-1 round to its end, then runs 0.6 s more so the end-of-round window has time
	/// to open.
	/// </summary>
	static void PlayOutRound()
	{
		GameController game = Game.Round(1);
		Game.EndClock(game);
		Engine.Run(0.6f);
	}

	/// <summary>
	/// iOSVersion is read from SystemInfo.operatingSystem on each access: "iPhone OS 7.1" gives 7,
	/// and text that cannot be parsed gives 0.
	/// </summary>
	[Fact]
	public void C10_IOSVersionIsReadFromTheSystemVersion()
	{
		Controller controller = Game.Start(RuntimePlatform.IPhonePlayer);
		SystemInfo.operatingSystem = "iPhone OS 7.1";
		Assert.Equal(7f, controller.iOSVersion);
		SystemInfo.operatingSystem = "iPhone OS x";
		Assert.Equal(0f, controller.iOSVersion);
	}
}
