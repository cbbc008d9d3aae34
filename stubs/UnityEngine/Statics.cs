// A plain stand-in for the Unity engine, written for this game: time, input, saved preferences,
// the application, render settings, resources, logging and the device's notification centre.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode
	{
		None,
		UpArrow,
		RightArrow,
		B
	}

	public static class Input
	{
		/// <summary>True during the frame after the host pressed the key.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keys.Contains(key);
		}
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void Save() { }
		public static void DeleteAll() { values.Clear(); }

		public static int GetInt(string key)
		{
			object value;
			return values.TryGetValue(key, out value) && value is int ? (int)value : 0;
		}

		public static string GetString(string key)
		{
			object value;
			return values.TryGetValue(key, out value) && value is string ? (string)value : string.Empty;
		}
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		IPhonePlayer,
		Android
	}

	public static class Application
	{
		/// <summary>Set by the host; the desktop player unless it says otherwise.</summary>
		public static RuntimePlatform platform { get; set; }
		public static string loadedLevelName { get; internal set; }

		/// <summary>Loads the scene at the end of the frame: every object not kept is destroyed first.</summary>
		public static void LoadLevel(string name)
		{
			Engine.levelToLoad = name;
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
		public static Material skybox;
	}

	public static class Resources
	{
		/// <summary>A prefab the host added under that path, or null.</summary>
		public static Object Load(string path)
		{
			GameObject prefab;
			return Engine.prefabs.TryGetValue(path, out prefab) ? prefab : null;
		}

		public static void UnloadUnusedAssets()
		{
		}
	}

	public static class SystemInfo
	{
		/// <summary>Set by the host.</summary>
		public static string operatingSystem = Environment.OSVersion.ToString();
	}

	public static class Random
	{
		private static readonly System.Random generator = new System.Random();

		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class LocalNotification
	{
		public DateTime fireDate;
		public string alertBody;
	}

	/// <summary>The device's notification centre, kept in memory: nothing is shown.</summary>
	public static class NotificationServices
	{
		internal static readonly List<LocalNotification> scheduled = new List<LocalNotification>();

		public static LocalNotification[] scheduledLocalNotifications { get { return scheduled.ToArray(); } }

		public static void ScheduleLocalNotification(LocalNotification notification)
		{
			scheduled.Add(notification);
		}

		public static void CancelAllLocalNotifications()
		{
			scheduled.Clear();
		}
	}
}
