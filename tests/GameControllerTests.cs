/*
 * Drives GameController rounds through the Game helper. Game.Start resets the engine and services,
 * Game.Round spends energy and starts a level or mission, and input arrives as SendMessage calls,
 * key presses and engine time. The tests check the round clock and its limits, lighting and
 * weather per scene, goat control and the states that block it, scoring, kills and their
 * achievements, mission windows, bomb and rocket timing, and Gastaroid movement. Clock readings
 * assume Game.Round has already run 2.1 s, or 7.1 s for an endless round on a phone, before
 * returning.
 */
using UnityEngine;
using Xunit;

public class GameControllerTests
{
	/// <summary>
	/// Asserts that exactly one bomb exists and returns its position.
	/// </summary>
	static Vector3 BombPosition()
	{
		return Assert.Single(Game.All<GoatBombScript>()).transform.position;
	}

	/// <summary>
	/// Round returns after 2.1 s, so the free 180 s clock reads 02:57. Snow starts about a minute
	/// in: at 2.1 + 57.5 = 59.6 s it is still clear, and at 60.1 s it is snowing. A pro level-2
	/// round has 240 s, read as 03:57, and no snow yet.
	/// </summary>
	[Fact]
	public void G1_EndlessRoundStartsWithTheClockAndSnowInSceneOne()
	{
		Game.Start();
		GameController game = Game.Round(1);
		Assert.False(game.loadingLabel.gameObject.activeSelf);
		Assert.False(game.missionsBox.activeSelf);
		Assert.False(game.missionStartWindow.gameObject.activeSelf);
		Assert.Equal(152f / 255f, RenderSettings.ambientLight.r, 3);
		Assert.Equal("02:57", game.timeLabel.text);
		Engine.Run(57.5f);
		Assert.False(Game.Goat.snowEffect.activeSelf);
		Engine.Run(0.5f);
		Assert.True(Game.Goat.snowEffect.activeSelf);

		Game.Start(isProVersion: true);
		game = Game.Round(2);
		Assert.Equal("03:57", game.timeLabel.text);
		Assert.False(Game.Goat.snowEffect.activeSelf);
	}

	/// <summary>
	/// Scene 4 uses dark ambient light, sets both directional lights to 0.3 and snows from the
	/// start.
	/// </summary>
	[Fact]
	public void G1_SceneFourIsDarkAndSnowsAtOnce()
	{
		Game.Start();
		Game.Round(4);
		Assert.Equal(62f / 255f, RenderSettings.ambientLight.r, 3);
		Assert.Equal(0.3f, GameObject.Find("Directional light").light.intensity);
		Assert.Equal(0.3f, GameObject.Find("Directional lightPlayer").light.intensity);
		Assert.True(Game.Goat.snowEffect.activeSelf);
	}

	/// <summary>
	/// A pro mission 1 in world 5 needs 2 tractors and lasts 120 s. The clock waits while the start
	/// window is up, still 02:00 after 10 s, and jump and stick input are ignored. Clicking the
	/// window hides it and starts the clock: 1.5 s later 118.5 s shows as 01:58, and a jump now
	/// works.
	/// </summary>
	[Fact]
	public void G1_MissionOpensWithItsTargetAndWaitsForTheStartWindow()
	{
		Controller controller = Game.Start(RuntimePlatform.Android, isProVersion: true);
		GameController game = Game.Round(5, 1);
		Assert.Equal("0/2", game.bombsLabel.text);
		Assert.Equal("Mission: 1", game.missionStartWindow.titleLabel.text);
		Assert.Equal("Mr Green Jeans\nSmash 2 Tractors", game.missionStartWindow.messageLabel.text);
		Engine.Run(10);
		Assert.Equal("02:00", game.timeLabel.text);
		Game.Send("On_ButtonDown", "JumpButton");
		Game.Send("On_JoystickMove", Game.Stick(0, 1));
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, Game.Goat.State);

		GameObject.Find("MissionStartWindow").SendMessage("OnClick");
		Assert.False(game.missionStartWindow.gameObject.activeSelf);
		Assert.False(game.loadingLabel.gameObject.activeSelf);
		Engine.Run(1.5f);
		Assert.Equal("01:58", game.timeLabel.text);
		Game.Send("On_ButtonDown", "JumpButton");
		Assert.Equal(GoatController.GoatState.kGoatStateJumping, Game.Goat.State);
	}

	/// <summary>
	/// On a phone the endless-round hint stays up for 7 s, and the clock holds at 03:00 meanwhile;
	/// by 7.1 s the hint is gone.
	/// </summary>
	[Fact]
	public void G1_EndlessHintStaysSevenSecondsOnAPhone()
	{
		Game.Start(RuntimePlatform.IPhonePlayer);
		Controller.SharedController().DecreaseEnergy();
		Controller.SharedController().StartGamePlay(2);
		Engine.Step(0);
		Engine.Run(6.9f);
		GameController game = GameController.SharedController();
		Assert.Equal("The more you PLAY,\nthe more you will GROW!", game.loadingLabel.text);
		Assert.True(game.loadingLabel.gameObject.activeSelf);
		Assert.Equal("03:00", game.timeLabel.text);
		Engine.Run(0.2f);
		Assert.False(game.loadingLabel.gameObject.activeSelf);
	}

	/// <summary>
	/// Round spends one point, so 6 becomes 5 bars, all green. Setting energy to 3 mid-round
	/// updates the bars at once, now red.
	/// </summary>
	[Fact]
	public void G2_EnergyBarsShowTheEnergyAndTurnRedAtThree()
	{
		Controller controller = Game.Start();
		controller.SetCustomEnergy(6);
		GameController game = Game.Round(1);
		UISprite[] bars = Game.All<UISprite>();
		Assert.Equal(5, bars.Length);
		Assert.All(bars, bar => Assert.Equal("GreenBar", bar.spriteName));

		controller.SetCustomEnergy(3);
		bars = Game.All<UISprite>();
		Assert.Equal(3, bars.Length);
		Assert.All(bars, bar => Assert.Equal("RedBar", bar.spriteName));
	}

	/// <summary>
	/// Stick y 0.5 runs, while a diagonal of 0.4 walks and carries the goat past x 1 in a second;
	/// releasing stops it. UpArrow jumps and lands by 1.5 s, and RightArrow attacks. The buttons
	/// play fire or attack. Key B and BombButton both place a bomb, and one bomb exists after each.
	/// </summary>
	[Fact]
	public void G3_KeysButtonsAndStickDriveTheGoat()
	{
		Game.Start();
		Game.Round(1);
		GoatController goat = Game.Goat;
		Game.Send("On_JoystickMove", Game.Stick(0, 0.5f));
		Assert.Equal(GoatController.GoatState.kGoatStateRunning, goat.State);
		Game.Send("On_JoystickMove", Game.Stick(0.4f, 0.4f));
		Assert.Equal(GoatController.GoatState.kGoatStateWalking, goat.State);
		Engine.Run(1);
		Assert.True(goat.transform.position.x > 1);
		Game.Send("On_JoystickMoveEnd", Game.Stick(0, 0));
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, goat.State);
		Vector3 stopped = goat.transform.position;
		Engine.Run(1);
		Assert.Equal(stopped.x, goat.transform.position.x);

		Engine.PressKey(KeyCode.UpArrow);
		Engine.Step(1f / 30f);
		Assert.Equal(GoatController.GoatState.kGoatStateJumping, goat.State);
		Engine.Run(1.5f);
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, goat.State);
		Engine.PressKey(KeyCode.RightArrow);
		Engine.Step(1f / 30f);
		Assert.True(goat.animation.IsPlaying("attack"));
		Game.Send("On_ButtonDown", "FireButton");
		Assert.True(goat.animation.IsPlaying("fire"));
		Game.Send("On_ButtonDown", "AttackButton");
		Assert.True(goat.animation.IsPlaying("attack"));

		Game.Send("On_ButtonDown", "JumpButton");
		Engine.Run(0.3f);
		// Heights are compared 0.3 s into each jump, with 2 s between so the goat lands first;
		// JumpButton2 reaches higher.
		float jump = goat.transform.position.y;
		Engine.Run(2);
		Game.Send("On_ButtonDown", "JumpButton2");
		Engine.Run(0.3f);
		Assert.True(goat.transform.position.y > jump);
		Engine.Run(2);

		Engine.PressKey(KeyCode.B);
		Engine.Step(1f / 30f);
		Assert.Single(Game.All<GoatBombScript>());
		Engine.Run(4.5f);
		Game.Send("On_ButtonDown", "BombButton");
		Assert.Single(Game.All<GoatBombScript>());
	}

	/// <summary>
	/// During the camera's opening turn, 1.5 s into the round, jump and stick do nothing. The open
	/// pause panel blocks them too, and closing it lets the stick run the goat again.
	/// </summary>
	[Fact]
	public void G3_CameraTurnAndPausePanelBlockTheControls()
	{
		Game.Start();
		Controller.SharedController().DecreaseEnergy();
		Controller.SharedController().StartGamePlay(1);
		Engine.Step(0);
		Engine.Run(1.5f);
		Game.Send("On_ButtonDown", "JumpButton");
		Game.Send("On_JoystickMove", Game.Stick(0, 1));
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, Game.Goat.State);
		Engine.Run(0.6f);

		GameController game = GameController.SharedController();
		game.pausePanel.SetActive(true);
		Game.Send("On_ButtonDown", "JumpButton");
		Game.Send("On_JoystickMove", Game.Stick(0, 1));
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, Game.Goat.State);
		game.pausePanel.SetActive(false);
		Game.Send("On_JoystickMove", Game.Stick(0, 1));
		Assert.Equal(GoatController.GoatState.kGoatStateRunning, Game.Goat.State);
	}

	/// <summary>
	/// While exploding, the goat ignores jump keys, buttons and stick release. It turns to
	/// exploding-down after 1 s and to idle 1.5 s later. After CreateRagdoll it stays dead at
	/// height 0 whatever input comes.
	/// </summary>
	[Fact]
	public void G3_AThrownOrDeadGoatIgnoresJumpsAndRelease()
	{
		Game.Start();
		Game.Round(1);
		GoatController goat = Game.Goat;
		goat.Explode();
		Game.Send("On_ButtonDown", "JumpButton");
		Engine.PressKey(KeyCode.UpArrow);
		Engine.Step(1f / 30f);
		Game.Send("On_JoystickMoveEnd", Game.Stick(0, 0));
		Assert.Equal(GoatController.GoatState.kGoatStateExploding, goat.State);
		Engine.Run(1f);
		Assert.Equal(GoatController.GoatState.kGoatStateExplodingDown, goat.State);
		Engine.Run(1.5f);
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, goat.State);

		goat.CreateRagdoll();
		Engine.PressKey(KeyCode.UpArrow);
		Engine.Step(1f / 30f);
		Game.Send("On_JoystickMove", Game.Stick(0, 1));
		Game.Send("On_JoystickMoveEnd", Game.Stick(0, 0));
		Assert.Equal(GoatController.GoatState.kGoatStateDeath, goat.State);
		Assert.Equal(0f, goat.transform.position.y);
	}

	/// <summary>
	/// Each DecreaseTime takes 10 s: 180 − 2.1 − 140 − 7.5 = 30.4 s reads 00:30, and the
	/// thirty-second clip plays. Running out shows the game-over box and kills the goat. Calling
	/// CalculateAndSubmitScore again afterwards still leaves 500, so the round is counted once.
	/// </summary>
	[Fact]
	public void G4_ClockCountsDownPlaysTheThirtySecondClipAndEndsTheRoundOnce()
	{
		Controller controller = Game.Start();
		GameController game = Game.Round(1);
		for (int i = 0; i < 14; i++)
			game.DecreaseTime();
		Engine.Run(7.5f);
		Assert.Equal("00:30", game.timeLabel.text);
		Assert.Equal("seconds30", Game.Goat.GetComponent<AudioSource>().clip.name);
		game.UpdateScore(500, "cow");

		Engine.Run(31);
		Assert.Equal("00:00", game.timeLabel.text);
		Assert.True(game.gameOverBox.activeSelf);
		Assert.Equal(GoatController.GoatState.kGoatStateDeath, Game.Goat.State);
		Assert.True(Game.Goat.hasDied);
		Engine.Run(1);
		game.CalculateAndSubmitScore();
		Assert.Equal(500, controller.GetHighScore());
		Assert.Equal(500, controller.GetTotalScore());
	}

	/// <summary>
	/// In a mission, 19 × 10 s cuts past the mission time, so the round ends as a failure. The
	/// failed window shows with no middle star, in place of the game-over box. The 100 points still
	/// join the total, but mission 2 stays locked.
	/// </summary>
	[Fact]
	public void G4_MissionTimeOutOpensTheFailedWindow()
	{
		Controller controller = Game.Start();
		GameController game = Game.Round(1, 1);
		GameObject.Find("MissionStartWindow").SendMessage("OnClick");
		game.UpdateScore(100, "cow");
		Game.EndClock(game);
		Assert.Equal("Mission\nFailed", game.missionEndWindow.titleLabel.text);
		Assert.False(game.missionEndWindow.middleStar.activeSelf);
		Assert.False(game.gameOverBox.activeSelf);
		Assert.Equal(GoatController.GoatState.kGoatStateDeath, Game.Goat.State);
		Assert.Equal(100, controller.GetTotalScore());
		Assert.False(controller.IsMissionUnlocked(2));
	}

	/// <summary>
	/// The bonus label shows "cow + 120" for about a second, and a 5-point coin shows just its
	/// name. The 20th hydrant starts a 20 s rain shower. Hydrants and planes add to the stored
	/// rainmaker and snowman totals, which carry into the next round (21 and 2). UpdateMissionCount
	/// adds one by default and stops at the target: 1/2, then 2/2 after adding 5.
	/// </summary>
	[Fact]
	public void G5_ScoreKillsHydrantsPlanesAndTheMissionCounter()
	{
		Controller controller = Game.Start(RuntimePlatform.Android);
		GameController game = Game.Round(1, 3);
		game.UpdateScore(120, "cow");
		Assert.Equal("120", game.scoreLabel.text);
		Assert.Equal("cow + 120", game.bonusLabel.text);
		Assert.True(game.bonusLabel.gameObject.activeSelf);
		Engine.Run(1.1f);
		Assert.False(game.bonusLabel.gameObject.activeSelf);
		game.UpdateScore(5, "coin");
		Assert.Equal("coin", game.bonusLabel.text);

		game.IncreaseKillings();
		Assert.Equal("1", game.killsLabel.text);
		for (int i = 0; i < 19; i++)
			game.IncreaseHydrants();
		Assert.False(Game.Goat.rainEffect.activeSelf);
		game.IncreaseHydrants();
		Assert.True(Game.Goat.rainEffect.activeSelf);
		Assert.Equal("Rain Shower", game.msgLabel.text);
		Assert.Equal(20, controller.GetTotalRainmaker());
		Engine.Run(20.1f);
		Assert.False(Game.Goat.rainEffect.activeSelf);
		game.IncreasePlanes();
		Assert.Equal(1, controller.GetTotalSnowman());

		game.UpdateMissionCount();
		Assert.Equal("1/2", game.bombsLabel.text);
		game.UpdateMissionCount(5);
		Assert.Equal("2/2", game.bombsLabel.text);

		game = Game.Round(2);
		game.IncreaseHydrants();
		game.IncreasePlanes();
		Assert.Equal(21, controller.GetTotalRainmaker());
		Assert.Equal(2, controller.GetTotalSnowman());
	}

	/// <summary>
	/// 990 + 160 = 1150 unlocks nothing, and adding 900 to reach 2050 unlocks only the 2000
	/// achievement, on both services. An empty name leaves the bonus label hidden. After the clock
	/// ends, UpdateScore no longer adds, so 3000 more still reads 2050.
	/// </summary>
	[Fact]
	public void G5_RoundScoreAchievementsFireOnlyInsideTheirWindows()
	{
		Game.Start(RuntimePlatform.Android);
		GameController game = Game.Round(1);
		game.UpdateScore(990, "cow");
		game.UpdateScore(160, "cow");
		Assert.Empty(PlayGameServices.unlockedAchievements);
		Engine.Run(1.1f);
		game.UpdateScore(900, string.Empty);
		Assert.Equal(new[] { "PLAY_GAMES_ACHIEVEMENT_SCORE_2000" }, PlayGameServices.unlockedAchievements);
		Assert.True(KTGameCenter.SharedCenter().achievements.ContainsKey("grp.com.tiger.rampage.score2000"));
		Assert.False(game.bonusLabel.gameObject.activeSelf);

		Game.EndClock(game);
		game.UpdateScore(3000, "cow");
		Assert.Equal("2050", game.scoreLabel.text);
	}

	/// <summary>
	/// IncreaseTime adds 15 s and DecreaseTime takes 10 s: 177.9 + 15 − 0.1 = 192.8 reads 03:12,
	/// then 182.7 reads 03:02. The message hides after about a second. Twenty-five cuts stop the
	/// clock at 00:00, and the game-over box appears only on the next step in which time passes.
	/// </summary>
	[Fact]
	public void G6_PowersMoveTheClockButNeverBelowZero()
	{
		Game.Start();
		GameController game = Game.Round(1);
		game.IncreaseTime();
		Assert.Equal("Time Extended", game.msgLabel.text);
		Assert.Equal("timeIncrement", SoundManager.SharedController().GetComponent<AudioSource>().clip.name);
		Engine.Step(0.1f);
		Assert.Equal("03:12", game.timeLabel.text);
		game.DecreaseTime();
		Assert.Equal("Time Reduced", game.msgLabel.text);
		Engine.Step(0.1f);
		Assert.Equal("03:02", game.timeLabel.text);
		Engine.Run(1.1f);
		Assert.False(game.msgLabel.gameObject.activeSelf);

		for (int i = 0; i < 25; i++)
			game.DecreaseTime();
		Engine.Step(0);
		Assert.Equal("00:00", game.timeLabel.text);
		Assert.False(game.gameOverBox.activeSelf);
		Engine.Step(0.1f);
		Assert.True(game.gameOverBox.activeSelf);
	}

	/// <summary>
	/// After walking right, the goat sets the bomb 4 units ahead on x at ground level. It explodes
	/// between 2.9 and 3.1 s and puts the explosion effect at the bomb, throwing the goat from 4
	/// units away. The bomb is removed within the next second, and the effect is switched off
	/// within two more.
	/// </summary>
	[Fact]
	public void G7_BombIsSetAheadCountsDownAndThrowsTheGoat()
	{
		Game.Start();
		GameController game = Game.Round(1);
		Game.Send("On_JoystickMove", Game.Stick(1, 0));
		Engine.Run(1);
		Game.Send("On_JoystickMoveEnd", Game.Stick(0, 0));
		float goatX = Game.Goat.transform.position.x;

		Game.Send("On_ButtonDown", "BombButton");
		Engine.Run(1);
		Assert.Equal(goatX + 4, BombPosition().x, 2);
		Assert.Equal(0f, BombPosition().z, 2);
		Assert.Equal(0f, BombPosition().y);
		Engine.Run(1.9f);
		Assert.False(game.explosionEffect.activeSelf);
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, Game.Goat.State);
		Engine.Run(0.2f);
		Assert.True(game.explosionEffect.activeSelf);
		Assert.Equal(goatX + 4, game.explosionEffect.transform.position.x, 2);
		Assert.Equal(GoatController.GoatState.kGoatStateExploding, Game.Goat.State);
		Assert.Single(Game.All<GoatBombScript>());
		Engine.Run(1);
		Assert.Empty(Game.All<GoatBombScript>());
		Engine.Run(2);
		Assert.False(game.explosionEffect.activeSelf);
	}

	/// <summary>
	/// Free rounds allow 4 bombs and pro rounds 8. A second press while a bomb is live adds none,
	/// and each bomb is gone within 4.1 s. Past the limit no bomb appears, and countingLabel shows
	/// the limit message for about a second.
	/// </summary>
	[Fact]
	public void G7_FourBombsARoundOrEightForPro()
	{
		foreach (bool isPro in new[] { false, true })
		{
			Game.Start(isProVersion: isPro);
			GameController game = Game.Round(1);
			int limit = isPro ? 8 : 4;
			for (int i = 0; i < limit; i++)
			{
				Game.Send("On_ButtonDown", "BombButton");
				Game.Send("On_ButtonDown", "BombButton");
				Assert.Single(Game.All<GoatBombScript>());
				Assert.Equal(string.Empty, game.countingLabel.text);
				Engine.Run(4.1f);
			}
			Game.Send("On_ButtonDown", "BombButton");
			Assert.Empty(Game.All<GoatBombScript>());
			Assert.Equal("Sorry, you only get\n " + limit + " per round", game.countingLabel.text);
			Engine.Run(1.1f);
			Assert.Equal(string.Empty, game.countingLabel.text);
		}
	}

	/// <summary>
	/// LaunchRocket counts down from 10, once a second. The rocket stays at height 0 until the
	/// count ends; then the label hides and the rocket climbs to between 7 and 10 within that
	/// second.
	/// </summary>
	[Fact]
	public void G8_RocketFliesAfterATenSecondCount()
	{
		Game.Start();
		GameController game = Game.Round(1);
		game.gameObject.SendMessage("LaunchRocket");
		Assert.Equal("10", game.countingLabel.text);
		Engine.Run(1.05f);
		Assert.Equal("9", game.countingLabel.text);
		Engine.Run(8.9f);
		Assert.Equal("1", game.countingLabel.text);
		Assert.Equal(0f, game.rocket.transform.position.y);
		Engine.Run(1);
		Assert.False(game.countingLabel.gameObject.activeSelf);
		Assert.InRange(game.rocket.transform.position.y, 7, 10);
	}

	/// <summary>
	/// Completing mission 12 of world 2 unlocks mission 13, reports the world-2 missions
	/// achievement on both services, shows and stores three stars, and sends the score to the total
	/// and the Android high-score board. A further 200 s changes nothing, so the finished round is
	/// not counted again. With AdManager destroyed, another completed mission still adds its 100:
	/// 600 + 100 = 700.
	/// </summary>
	[Fact]
	public void G9_MissionCompleteUnlocksTheNextAndShowsThreeStars()
	{
		Controller controller = Game.Start(RuntimePlatform.Android);
		GameController game = Game.Round(2, 12);
		GameObject.Find("MissionStartWindow").SendMessage("OnClick");
		game.UpdateScore(600, "car");
		game.IncreaseKillings();
		game.EndMissions(true);
		Assert.True(controller.IsMissionUnlocked(13));
		Assert.True(KTGameCenter.SharedCenter().achievements.ContainsKey("grp.com.tiger.rampage.map2missions"));
		Assert.Contains("PLAY_GAMES_ACHIEVEMENT_MAP2_MISSIONS", PlayGameServices.unlockedAchievements);
		Assert.Equal("Mission\nCompleted", game.missionEndWindow.titleLabel.text);
		Assert.True(game.missionEndWindow.leftStar.activeSelf && game.missionEndWindow.middleStar.activeSelf && game.missionEndWindow.rightStar.activeSelf);
		Assert.Equal("People: 1", game.missionEndWindow.killedLabel.text);
		Assert.Equal("Objects: 585", game.missionEndWindow.objectsLabel.text);
		Assert.Equal("Total Score: 600", game.missionEndWindow.scoreLabel.text);
		Assert.Equal(3, controller.GetStars(12));
		Assert.Equal(GoatController.GoatState.kGoatStateDeath, Game.Goat.State);
		Assert.Equal(600, controller.GetTotalScore());
		Assert.Equal(600, PlayGameServices.leaderboards["board-high-score"][PlayGameServices.LocalPlayerId]);

		Engine.Run(200);
		Assert.Equal(600, controller.GetTotalScore());
		Assert.Equal("Mission\nCompleted", game.missionEndWindow.titleLabel.text);

		Object.Destroy(AdManager.SharedController());
		game = Game.Round(2, 1);
		GameObject.Find("MissionStartWindow").SendMessage("OnClick");
		game.UpdateScore(100, "car");
		game.EndMissions(true);
		Assert.Equal(700, controller.GetTotalScore());
	}

	/// <summary>
	/// A new best plays the cheer clip and raises an AdManager counter to 1, while a lower score
	/// plays gameOver. The high score keeps 300, while the total sums 300 + 200 = 500.
	/// </summary>
	[Fact]
	public void G10_EndlessRoundCheersANewBestAndOtherwisePlaysGameOver()
	{
		Controller controller = Game.Start();
		GameController game = Game.Round(1);
		game.UpdateScore(300, "cow");
		game.IncreaseKillings();
		Game.EndClock(game);
		Assert.Equal("cheer", SoundManager.SharedController().GetComponent<AudioSource>().clip.name);
		Assert.Equal(1, AdManager.SharedController().leadboltCount);

		game = Game.Round(1);
		game.UpdateScore(200, "cow");
		Game.EndClock(game);
		Assert.Equal("gameOver", SoundManager.SharedController().GetComponent<AudioSource>().clip.name);
		Assert.Equal(300, controller.GetHighScore());
		Assert.Equal(500, controller.GetTotalScore());
		Assert.Equal(1, controller.GetTotalKills());
	}

	/// <summary>
	/// With fire rain on, SwitchLights swaps to the night skybox and dims ambient and main light
	/// within 4 s. By 20.1 s the day skybox is back and fire rain is off.
	/// </summary>
	[Fact]
	public void G11_FireRainDimsTheLightsForTwentySeconds()
	{
		Game.Start();
		GameController game = Game.Round(1);
		Game.Goat.fireRainEffect.SetActive(true);
		game.SwitchLights();
		Assert.Equal("NightSkybox", RenderSettings.skybox.name);
		Engine.Run(4);
		Assert.True(RenderSettings.ambientLight.r < 0.4f);
		Assert.Equal(0.25f, game.mainLight.intensity, 3);
		Engine.Run(16.1f);
		Assert.Equal("DaySkybox", RenderSettings.skybox.name);
		Assert.False(Game.Goat.fireRainEffect.activeSelf);
	}

	/// <summary>
	/// Activate plays run and moves a Gastaroid 10 units a second along z, with x unchanged.
	/// Activating again after the idle animation is played leaves idle playing.
	/// </summary>
	[Fact]
	public void A1_GastaroidRunsForwardAtTenUnitsASecond()
	{
		Game.Start();
		GameController game = Game.Round(1);
		Vector3 start = game.gastroid.transform.position;
		// A copy made with Instantiate moves the same way as the scene's own Gastaroid.
		Gastaroid spawned = ((GameObject)Object.Instantiate(game.gastroid.gameObject)).GetComponent<Gastaroid>();
		spawned.Activate();
		game.gastroid.Activate();
		Assert.True(game.gastroid.animation.IsPlaying("run"));
		Engine.Run(1);
		Assert.Equal(start.z + 10, game.gastroid.transform.position.z, 0);
		Assert.Equal(start.z + 10, spawned.transform.position.z, 0);
		game.gastroid.animation.Play("idle");
		game.gastroid.Activate();
		Assert.True(game.gastroid.animation.IsPlaying("idle"));
		Assert.Equal(start.x, game.gastroid.transform.position.x, 3);
	}
}
