// Builds each scene in code as Unity would load it: the objects, components and inspector values
// that the scripts find, read or call, with blank placeholder clips and materials. The tests build
// their scenes here too, so the game is joined in one place.
using UnityEngine;

public static class Scenes
{
	/// <summary>Registers every scene with the engine; the edition is the Controller's inspector values.</summary>
	public static void Register(bool isProVersion, bool isAmazon)
	{
		// The lambda keeps the two flags, so every load of MainMenuScene builds a Controller for
		// the same edition.
		Engine.AddScene("MainMenuScene", () => MainMenu(isProVersion, isAmazon));
		Engine.AddScene("ProfileScene", Profile);
		// All six gameplay names share one builder that is not told the number, so the built
		// scenes differ only in their name.
		for (int n = 1; n <= 6; n++)
			Engine.AddScene("GamePlayScene" + n, GamePlay);
	}

	static void MainMenu(bool isProVersion, bool isAmazon)
	{
		// Controller, its audio source and listener, and AdManager share this one object, which
		// carries the edition flags from Register.
		GameObject g = new GameObject("Controller");
		Controller controller = g.AddComponent<Controller>();
		controller.isProVersion = isProVersion;
		controller.isAmazon = isAmazon;
		controller.source = g.AddComponent<AudioSource>();
		controller.listener = g.AddComponent<AudioListener>();
		// Each identifier is set in a free and a pro form, with Android and iOS fields apart, so
		// every edition the start options allow has its values.
		controller.androidFreePackageName = "org.example.goat.free";
		controller.androidProPackageName = "org.example.goat.pro";
		controller.iosFreeAppId = "100000001";
		controller.iosProAppleId = "100000002";
		controller.androidHighScore = "board-high-score";
		controller.androidTotalKills = "board-total-kills";
		controller.androidTotalScore = "board-total-score";
		controller.freeHighScoreGCId = "free.highscore";
		controller.proHighScoreGCId = "pro.highscore";
		controller.freeTotalScoreGCId = "free.totalscore";
		controller.proTotalScoreGCId = "pro.totalscore";
		controller.freeTotalKillsGCId = "free.totalkills";
		controller.proTotalKillsGCId = "pro.totalkills";
		controller.freeEnergyRefillId = "free.energyrefill";
		controller.proEnergyRefillId = "pro.energyrefill";
		controller.androidFreeEnergyRefillId = "android.free.energyrefill";
		controller.androidProEnergyRefillId = "android.pro.energyrefill";
		g.AddComponent<AdManager>();

		GameObject menu = new GameObject("MainMenu");
		MainMenuScript script = menu.AddComponent<MainMenuScript>();
		// Labels are children of the menu object, so Show prints them as MainMenu/RankLabel and
		// MainMenu/EnergyLabel.
		script.rankLabel = Label("RankLabel", menu.transform);
		script.energyLabel = Label("EnergyLabel", menu.transform);
	}

	static void Profile()
	{
		GameObject profile = new GameObject("Profile");
		ProfileScript script = profile.AddComponent<ProfileScript>();
		script.highScoreRankLabel = Label("HighScoreRankLabel", profile.transform);
		script.killsRankLabel = Label("KillsRankLabel", profile.transform);
		script.totalScoreRankLabel = Label("TotalScoreRankLabel", profile.transform);
	}

	/// <summary>One builder for the six gameplay scenes.</summary>
	static void GamePlay()
	{
		// The day skybox goes into RenderSettings here, while the night material is handed to
		// GameController further down.
		RenderSettings.skybox = new Material("DaySkybox");
		// The HUD labels and windows hang from this anchor, so Show prints them as
		// CenterAnchor/ScoreLabel and so on; labels nested deeper show their own parent, as
		// MissionsBox/BombsLabel.
		GameObject anchor = new GameObject("CenterAnchor");
		anchor.tag = "CenterAnchor";

		GameObject g = new GameObject("GameController");
		GameController game = g.AddComponent<GameController>();
		g.AddComponent<AudioSource>().clip = Clip("missionComplete");
		game.scoreLabel = Label("ScoreLabel", anchor.transform);
		game.timeLabel = Label("TimeLabel", anchor.transform);
		game.msgLabel = Label("MsgLabel", anchor.transform);
		game.bonusLabel = Label("BonusLabel", anchor.transform);
		game.cheerLabel = Label("CheerLabel", anchor.transform);
		game.loadingLabel = Label("LoadingLabel", anchor.transform);
		game.countingLabel = Label("CountingLabel", anchor.transform);
		game.killsLabel = Label("KillsLabel", anchor.transform);
		game.missionsBox = Child("MissionsBox", anchor.transform);
		game.bombsLabel = Label("BombsLabel", game.missionsBox.transform);
		game.energyGroup = Child("EnergyGroup", anchor.transform);
		// Eight children named Energy1 to Energy8, each a UISprite named GreenBar; these are the
		// bars Show lists.
		for (int n = 1; n <= 8; n++)
			Child("Energy" + n, game.energyGroup.transform).AddComponent<UISprite>().spriteName = "GreenBar";
		game.pausePanel = Child("PausePanel", anchor.transform);
		game.gameOverBox = Child("GameOverBox", anchor.transform);
		// The label gets its text before its box is deactivated; while the box is inactive, Show,
		// which finds active objects only, omits the label and reports no GameOverBox.
		Label("GameOverLabel", game.gameOverBox.transform).text = "Game Over";
		game.gameOverBox.SetActive(false);

		// MissionStartWindow stays active after building, so it can be found and clicked by name
		// once the round has loaded.
		GameObject startWindow = Child("MissionStartWindow", anchor.transform);
		game.missionStartWindow = startWindow.AddComponent<MissionStartWindow>();
		game.missionStartWindow.titleLabel = Label("TitleLabel", startWindow.transform);
		game.missionStartWindow.messageLabel = Label("MessageLabel", startWindow.transform);
		GameObject endWindow = Child("MissionEndWindow", anchor.transform);
		MissionEnd end = endWindow.AddComponent<MissionEnd>();
		end.titleLabel = Label("TitleLabel", endWindow.transform);
		end.killedLabel = Label("KilledLabel", endWindow.transform);
		end.objectsLabel = Label("ObjectsLabel", endWindow.transform);
		end.scoreLabel = Label("ScoreLabel", endWindow.transform);
		end.leftStar = Child("LeftStar", endWindow.transform);
		end.middleStar = Child("MiddleStar", endWindow.transform);
		end.rightStar = Child("RightStar", endWindow.transform);
		game.missionEndWindow = end;

		game.explosionEffect = new GameObject("ExplosionEffect");
		GameObject rocket = new GameObject("Rocket");
		rocket.AddComponent<Rigidbody>();
		game.rocket = rocket.AddComponent<RocketScript>();
		GameObject gastaroid = new GameObject("Gastaroid");
		gastaroid.transform.position = new Vector3(-20, 0, 0);
		gastaroid.AddComponent<Rigidbody>();
		gastaroid.AddComponent<Animation>();
		game.gastroid = gastaroid.AddComponent<Gastaroid>();
		game.successTone = new AudioClip[] { Clip("success1"), Clip("success2") };
		game.failTone = new AudioClip[] { Clip("fail1"), Clip("fail2") };
		game.timesUpClip = Clip("timesUp");
		game.seconds30Clip = Clip("seconds30");
		game.nightSkybox = new Material("NightSkybox");
		// Only the first light is handed to GameController; the second, "Directional lightPlayer",
		// is held by no field.
		game.mainLight = new GameObject("Directional light").AddComponent<Light>();
		new GameObject("Directional lightPlayer").AddComponent<Light>();

		GameObject goat = new GameObject("Goat");
		goat.AddComponent<Rigidbody>();
		goat.AddComponent<Animation>();
		GoatController goatController = goat.AddComponent<GoatController>();
		// The three weather effects are children of the goat and start inactive; StartSnow
		// switches the snow one on after its delay.
		goatController.rainEffect = Child("RainEffect", goat.transform);
		goatController.fireRainEffect = Child("FireRainEffect", goat.transform);
		goatController.snowEffect = Child("SnowEffect", goat.transform);
		goatController.rainEffect.SetActive(false);
		goatController.fireRainEffect.SetActive(false);
		goatController.snowEffect.SetActive(false);

		GameObject camera = new GameObject("Main Camera");
		// The MainCamera tag is what Camera.main looks up; CameraScript on the same object turns
		// it at the start of the round.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraScript>();

		GameObject sound = new GameObject("SoundManager");
		// SoundManager plays through GetComponent<AudioSource>, so the source must sit on the same
		// object.
		sound.AddComponent<AudioSource>();
		SoundManager soundManager = sound.AddComponent<SoundManager>();
		soundManager.timeIncrementClip = Clip("timeIncrement");
		soundManager.cheerClip = Clip("cheer");
		soundManager.gameOverClip = Clip("gameOver");

		GameObject bomb = new GameObject("GoatBomb");
		bomb.AddComponent<Rigidbody>();
		bomb.AddComponent<GoatBombScript>();
		// The bomb object is registered as a prefab under its name and also handed to
		// GameController directly, while staying in the scene itself.
		Engine.AddPrefab("GoatBomb", bomb);
		game.goatBomb = bomb;
		GameObject window = new GameObject("Window2");
		window.AddComponent<Window>();
		Engine.AddPrefab("Window2", window);
	}

	/// <summary>
	/// Every HUD object is created through here, which is why each one has a parent for Show to
	/// print.
	/// </summary>
	static GameObject Child(string name, Transform parent)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent;
		return child;
	}

	/// <summary>
	/// A label's text starts empty, so Show skips it until the game writes to it.
	/// </summary>
	static UILabel Label(string name, Transform parent)
	{
		return Child(name, parent).AddComponent<UILabel>();
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip(name, 1f);
	}
}
