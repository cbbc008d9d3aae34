using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as play/ does, through play's scenes, and sends input the way play/ sends it.</summary>
static class Game
{
	/// <summary>Resets the engine, PlayerPrefs and the services, then loads MainMenuScene with the Controller.</summary>
	public static Controller Start(RuntimePlatform platform = RuntimePlatform.LinuxPlayer, bool isProVersion = false, bool isAmazon = false)
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		PlayGameServices.Clear();
		KTGameCenter center = KTGameCenter.SharedCenter();
		center.scores.Clear();
		center.achievements.Clear();
		center.highScoreRank = center.killingsRank = center.totalScoreRank = 0;
		KTInApp.SharedController().paysForTests = false;
		Application.platform = platform;
		Scenes.Register(isProVersion, isAmazon);
		Load("MainMenuScene");
		return Controller.SharedController();
	}

	public static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Engine.Step(0);
		Engine.Step(0);
	}

	/// <summary>
	/// What the level menu (or, with a mission, the mission menu) does, then the camera's opening
	/// turn, or the 7 s hint of an endless round on a phone.
	/// </summary>
	public static GameController Round(int level, int mission = 0)
	{
		Controller controller = Controller.SharedController();
		controller.isMissions = mission > 0;
		if (mission > 0)
		{
			controller.envNumber = level;
			controller.missionNumber = mission;
		}
		Assert.True(controller.DecreaseEnergy());
		controller.StartGamePlay(level);
		Engine.Step(0);
		Engine.Step(0);
		Engine.Run(Application.platform == RuntimePlatform.LinuxPlayer || mission > 0 ? 2.1f : 7.1f);
		return GameController.SharedController();
	}

	/// <summary>Runs the clock out with the cloud power, then one frame.</summary>
	public static void EndClock(GameController game)
	{
		for (int i = 0; i < 19; i++)
			game.DecreaseTime();
		Engine.Step(1f / 30f);
	}

	public static GoatController Goat { get { return GoatController.SharedController(); } }

	public static void Send(string message, object value = null)
	{
		GameController.SharedController().gameObject.SendMessage(message, value);
	}

	public static MovingJoystick Stick(float x, float y)
	{
		MovingJoystick stick = new MovingJoystick();
		stick.joystickAxis = new Vector2(x, y);
		stick.joystickValue = new Vector2(x, y);
		return stick;
	}

	public static int Now { get { return (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds; } }

	/// <summary>Ages the energy clock through Controller's own private SaveValue.</summary>
	public static void AgeEnergyClock(Controller controller, int seconds)
	{
		string key = (string)typeof(Controller).GetField("lastTimeKey", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller);
		typeof(Controller).GetMethod("SaveValue", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(controller, new object[] { key, Now - seconds });
	}

	public static T[] All<T>() where T : Component
	{
		return Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(T)), o => (T)o);
	}
}
