// A small stand-in for the KTGameCenter plug-in, the game's sign-in and leaderboard bridge,
// written for this game. On Android it signs in through Play Games (the PlayGameServices
// stand-in); on the iPhone it signs in to its own Game Center stand-in, which keeps the boards and
// achievements in memory; elsewhere it does nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class KTGameCenter
{
	private static KTGameCenter sharedCenter;

	public int highScoreRank;
	public int killingsRank;
	public int totalScoreRank;
	public bool isSignedIn;
	/// <summary>Board id to the local player's value.</summary>
	public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
	/// <summary>Achievement id to the percent reported.</summary>
	public readonly Dictionary<string, float> achievements = new Dictionary<string, float>();

	public static KTGameCenter SharedCenter()
	{
		if (sharedCenter == null)
			sharedCenter = new KTGameCenter();
		return sharedCenter;
	}

	public void Authenticate()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			PlayGameServices.authenticate();
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			isSignedIn = true;
			Console.WriteLine("Game Center: signed in");
		}
	}

	public void SubmitAchievement(float percent, string achievementId, bool showBanner)
	{
		achievements[achievementId] = percent;
	}

	/// <summary>Keeps the best.</summary>
	public void SubmitScore(long score, string leaderboardId)
	{
		long best;
		if (!scores.TryGetValue(leaderboardId, out best) || score > best)
			scores[leaderboardId] = score;
	}

	/// <summary>Adds to the board's running total, as the cumulative boards need.</summary>
	public void SubmitKillsScore(long value, string leaderboardId)
	{
		long total;
		scores.TryGetValue(leaderboardId, out total);
		scores[leaderboardId] = total + value;
	}
}
