// The start: loads MainMenuScene, where the Controller lives, then reads one command a line and
// runs it, as the engine, the absent menus and the player's touches would.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Printed by Main whenever Run returns false: an unknown word, a wrong number of words for a
	/// command, or a number that does not parse.
	/// </summary>
	const string Commands = @"commands:
  play N          an endless round in GamePlayScene N (spends one energy)
  mission ENV N   mission N of world ENV, if it is unlocked (spends one energy)
  menu | profile  load MainMenuScene or ProfileScene
  buy             purchase the energy refill
  key up|right|b  a key, down for the next frame
  button NAME     a touch button: JumpButton, JumpButton2, BombButton, FireButton, AttackButton
  stick X Y       push the joystick;  release   let it go
  click NAME      tap the named object, such as MissionStartWindow
  wait S          S seconds of frames
  show            the screen as text
  quit";

	/// <summary>
	/// Returns 2 after printing the usage for an unknown argument, or 0 once input ends or a line
	/// that trims to exactly "quit" is read.
	/// </summary>
	public static int Main(string[] args)
	{
		bool isProVersion = false, isAmazon = false;
		for (int i = 0; i < args.Length; i++)
		{
			// --platform takes the next word through ++i only when it is Android or IPhonePlayer;
			// "--platform Windows" or a bare "--platform" falls to the usage branch.
			if (args[i] == "--pro")
				isProVersion = true;
			else if (args[i] == "--amazon")
				isAmazon = true;
			else if (args[i] == "--platform" && i + 1 < args.Length && (args[i + 1] == "Android" || args[i + 1] == "IPhonePlayer"))
				Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i]);
			else
			{
				Console.Error.WriteLine("usage: dotnet run --project play -- [--platform Android|IPhonePlayer] [--pro] [--amazon]");
				return 2;
			}
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			SystemInfo.operatingSystem = "iPhone OS 7.1";
		Scenes.Register(isProVersion, isAmazon);
		Load("MainMenuScene");
		Show();
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			// Empty entries are dropped: "  wait   2 " becomes ["wait", "2"], and a blank line an
			// empty array, which Run accepts without output.
			if (!Run(line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)))
				Console.WriteLine(Commands);
		}
		return 0;
	}

	/// <summary>
	/// False means the words were not understood, so Main prints the command list; refusals such as
	/// a locked mission, no energy or no round print their own message and return true.
	/// </summary>
	static bool Run(string[] words)
	{
		if (words.Length == 0)
			return true;
		Controller controller = Controller.SharedController();
		GameController game = GameController.SharedController();
		float x, y;
		// The key joins the word and the word count, so "stick 0.5 1" matches "stick/3" while
		// "stick 0.5" matches no case and falls through to false.
		switch (words[0] + "/" + words.Length)
		{
			case "play/2":
				if (!Number(words[1], out x))
					return false;
				controller.isMissions = false;
				Spend(controller, (int)x);
				return true;
			case "mission/3":
				if (!Number(words[1], out x) || !Number(words[2], out y))
					return false;
				// The range is tested on the parsed floats before truncation: "mission 1.5 2"
				// passes and becomes world 1, mission 2, while "mission 6.5 1" is refused.
				if (x < 1 || x > 6 || y < 1 || y > 12)
				{
					Console.WriteLine("there are worlds 1 to 6 with missions 1 to 12");
					return true;
				}
				// The world is stored before IsMissionUnlocked is asked, and it stays changed when
				// the mission turns out to be locked.
				controller.envNumber = (int)x;
				if (!controller.IsMissionUnlocked((int)y))
				{
					Console.WriteLine("mission " + (int)y + " of world " + (int)x + " is locked");
					return true;
				}
				controller.isMissions = true;
				controller.missionNumber = (int)y;
				Spend(controller, (int)x);
				return true;
			case "menu/1":
				Load("MainMenuScene");
				return true;
			case "profile/1":
				Load("ProfileScene");
				return true;
			case "buy/1":
				Console.WriteLine("purchase of the energy refill asked for");
				controller.PurchaseEnergy();
				return true;
			case "key/2":
				KeyCode key = words[1] == "up" ? KeyCode.UpArrow : words[1] == "right" ? KeyCode.RightArrow : words[1] == "b" ? KeyCode.B : KeyCode.None;
				if (key == KeyCode.None)
					return false;
				Engine.PressKey(key);
				Console.WriteLine("key " + key + " down for the next frame");
				return true;
			case "button/2":
				return Send(game, "On_ButtonDown", words[1]);
			case "stick/3":
				if (!Number(words[1], out x) || !Number(words[2], out y))
					return false;
				return Send(game, "On_JoystickMove", Stick(x, y));
			case "release/1":
				return Send(game, "On_JoystickMoveEnd", Stick(0, 0));
			case "click/2":
				// GameObject.Find returns only active objects, so a second "click
				// MissionStartWindow" reports nothing named, because its OnClick deactivated it.
				GameObject target = GameObject.Find(words[1]);
				if (target == null)
					Console.WriteLine("nothing named " + words[1] + " is on the screen");
				else
				{
					target.SendMessage("OnClick");
					Console.WriteLine("OnClick sent to " + words[1]);
				}
				return true;
			case "wait/2":
				if (!Number(words[1], out x))
					return false;
				Engine.Run(x);
				Console.WriteLine("waited " + x + " s");
				return true;
			case "show/1":
				Show();
				return true;
		}
		return false;
	}

	/// <summary>What the level and mission menus do: spend one energy, then start the level.</summary>
	static void Spend(Controller controller, int level)
	{
		// Checked before DecreaseEnergy, so an out-of-range level spends no energy; the range
		// matches the six GamePlayScene names Scenes registers.
		if (level < 1 || level > 6)
		{
			Console.WriteLine("there are levels 1 to 6");
			return;
		}
		if (!controller.DecreaseEnergy())
		{
			Console.WriteLine("no energy");
			return;
		}
		controller.StartGamePlay(level);
		Engine.Step(0);
		Engine.Step(0);
		Console.WriteLine((controller.isMissions ? "mission " + controller.missionNumber + " in " : "endless round in ") + Application.loadedLevelName);
	}

	static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Engine.Step(0);
		Engine.Step(0);
		Console.WriteLine("loaded " + Application.loadedLevelName);
	}

	static bool Send(GameController game, string message, object value)
	{
		// A null GameController means no gameplay scene is loaded; returning true keeps the
		// command list from printing.
		if (game == null)
		{
			Console.WriteLine("no round is being played");
			return true;
		}
		game.gameObject.SendMessage(message, value);
		Console.WriteLine(message + " sent");
		return true;
	}

	static MovingJoystick Stick(float x, float y)
	{
		MovingJoystick stick = new MovingJoystick();
		stick.joystickAxis = new Vector2(x, y);
		stick.joystickValue = new Vector2(x, y);
		return stick;
	}

	static bool Number(string word, out float value)
	{
		// The invariant culture makes "0.5" parse whatever the machine's locale; "0,5" fails and
		// brings the command list.
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	static void Show()
	{
		Console.WriteLine("scene: " + Application.loadedLevelName);
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
		{
			// Empty labels are skipped; each label is printed under its parent's name, which every
			// label built by Scenes has.
			if (label.text != string.Empty)
				Console.WriteLine("  " + label.transform.parent.name + "/" + label.name + ": " + label.text.Replace("\n", " / "));
		}
		GameController game = GameController.SharedController();
		if (game == null)
			return;
		string bars = string.Empty;
		foreach (UISprite bar in UnityEngine.Object.FindObjectsOfType(typeof(UISprite)))
			bars += " " + bar.spriteName;
		Console.WriteLine("  energy bars:" + bars);
		GoatController goat = GoatController.SharedController();
		Console.WriteLine("  goat: " + goat.State + " at " + goat.transform.position);
		// FindObjectsOfType returns only active objects, so a window is listed while it is shown;
		// the game-over box has no component type of its own and is checked through activeSelf.
		foreach (Type type in new Type[] { typeof(MissionStartWindow), typeof(MissionEnd), typeof(Window) })
		{
			foreach (Component window in UnityEngine.Object.FindObjectsOfType(type))
				Console.WriteLine("  open window: " + window.name);
		}
		if (game.gameOverBox.activeSelf)
			Console.WriteLine("  open window: GameOverBox");
	}
}
