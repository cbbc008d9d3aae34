// A small stand-in for Google Play Games through Prime31's plug-in API, written for this game: an
// in-memory service on this machine. Each call is answered at once through the matching GPGManager
// event. Sign-in succeeds with the local player's id unless a test has set an error to answer with;
// each board keeps every player's best; a board loads best first, ranked from 1; unlocks are kept;
// increments add their steps. Tests may read what it holds and clear it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public enum GPGLeaderboardTimeScope
{
	AllTime
}

public class GPGScore
{
	public string leaderboardId;
	public string playerId;
	public long rank;
	public long value;
}

public class GPGPlayerInfo
{
	public string playerId;
}

public static class PlayGameServices
{
	public const string LocalPlayerId = "local-player";

	/// <summary>Set by a test: every sign-in fails with this error until it is cleared.</summary>
	public static string authenticationError;
	public static int authenticationCount;
	/// <summary>Board id to player id to best score.</summary>
	public static readonly Dictionary<string, Dictionary<string, long>> leaderboards = new Dictionary<string, Dictionary<string, long>>();
	public static readonly HashSet<string> unlockedAchievements = new HashSet<string>();
	public static readonly Dictionary<string, int> achievementSteps = new Dictionary<string, int>();

	public static void Clear()
	{
		authenticationError = null;
		authenticationCount = 0;
		leaderboards.Clear();
		unlockedAchievements.Clear();
		achievementSteps.Clear();
	}

	public static void authenticate()
	{
		authenticationCount++;
		if (authenticationError != null)
		{
			if (GPGManager.authenticationFailedEvent != null)
				GPGManager.authenticationFailedEvent(authenticationError);
		}
		else if (GPGManager.authenticationSucceededEvent != null)
		{
			GPGManager.authenticationSucceededEvent(LocalPlayerId);
		}
	}

	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		GPGPlayerInfo info = new GPGPlayerInfo();
		info.playerId = LocalPlayerId;
		return info;
	}

	public static void submitScore(string leaderboardId, long score)
	{
		if (!leaderboards.ContainsKey(leaderboardId))
			leaderboards[leaderboardId] = new Dictionary<string, long>();
		Dictionary<string, long> board = leaderboards[leaderboardId];
		if (!board.ContainsKey(LocalPlayerId) || board[LocalPlayerId] < score)
			board[LocalPlayerId] = score;
		Dictionary<string, object> report = new Dictionary<string, object>();
		report["leaderboardId"] = leaderboardId;
		report["score"] = score;
		if (GPGManager.submitScoreSucceededEvent != null)
			GPGManager.submitScoreSucceededEvent(leaderboardId, report);
	}

	public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
	{
		List<GPGScore> scores = new List<GPGScore>();
		Dictionary<string, long> board;
		if (leaderboards.TryGetValue(leaderboardId, out board))
		{
			foreach (KeyValuePair<string, long> entry in board.OrderByDescending(e => e.Value))
			{
				GPGScore score = new GPGScore();
				score.leaderboardId = leaderboardId;
				score.playerId = entry.Key;
				score.value = entry.Value;
				score.rank = scores.Count + 1;
				scores.Add(score);
			}
		}
		if (GPGManager.loadScoresSucceededEvent != null)
			GPGManager.loadScoresSucceededEvent(scores);
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		bool newlyUnlocked = unlockedAchievements.Add(achievementId);
		if (GPGManager.unlockAchievementSucceededEvent != null)
			GPGManager.unlockAchievementSucceededEvent(achievementId, newlyUnlocked);
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		int steps;
		achievementSteps.TryGetValue(achievementId, out steps);
		achievementSteps[achievementId] = steps + numSteps;
		if (GPGManager.incrementAchievementSucceededEvent != null)
			GPGManager.incrementAchievementSucceededEvent(achievementId, false);
	}
}

/// <summary>The service's answers. Events that nothing on this machine can raise (cloud data, sharing, sign-out) are only declared.</summary>
public static class GPGManager
{
	public static Action<string> authenticationSucceededEvent;
	public static Action<string> authenticationFailedEvent;
	public static Action licenseCheckFailedEvent;
	public static Action<string> profileImageLoadedAtPathEvent;
	public static Action<string> finishedSharingEvent;
	public static Action userSignedOutEvent;
	public static Action<string> reloadDataForKeyFailedEvent;
	public static Action<string> reloadDataForKeySucceededEvent;
	public static Action<string> loadCloudDataForKeyFailedEvent;
	public static Action<int, string> loadCloudDataForKeySucceededEvent;
	public static Action<string> updateCloudDataForKeyFailedEvent;
	public static Action<int, string> updateCloudDataForKeySucceededEvent;
	public static Action<string> clearCloudDataForKeyFailedEvent;
	public static Action<string> clearCloudDataForKeySucceededEvent;
	public static Action<string> deleteCloudDataForKeyFailedEvent;
	public static Action<string> deleteCloudDataForKeySucceededEvent;
	public static Action<string, string> unlockAchievementFailedEvent;
	public static Action<string, bool> unlockAchievementSucceededEvent;
	public static Action<string, string> incrementAchievementFailedEvent;
	public static Action<string, bool> incrementAchievementSucceededEvent;
	public static Action<string, string> revealAchievementFailedEvent;
	public static Action<string> revealAchievementSucceededEvent;
	public static Action<string, string> submitScoreFailedEvent;
	public static Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static Action<string, string> loadScoresFailedEvent;
	public static Action<List<GPGScore>> loadScoresSucceededEvent;
}

namespace Prime31
{
	public static class Utils
	{
		/// <summary>Prints the object; a list or a dictionary item by item.</summary>
		public static void logObject(object obj)
		{
			IDictionary dictionary = obj as IDictionary;
			IEnumerable list = obj as IEnumerable;
			if (dictionary != null)
			{
				foreach (DictionaryEntry entry in dictionary)
					Console.WriteLine(entry.Key + ": " + entry.Value);
			}
			else if (list != null && !(obj is string))
			{
				foreach (object item in list)
					Console.WriteLine(Describe(item));
			}
			else
			{
				Console.WriteLine(obj);
			}
		}

		private static string Describe(object item)
		{
			GPGScore score = item as GPGScore;
			if (score == null)
				return item == null ? "null" : item.ToString();
			return "leaderboardId: " + score.leaderboardId + ", playerId: " + score.playerId + ", rank: " + score.rank + ", value: " + score.value;
		}
	}
}
