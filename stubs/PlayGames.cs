// A small stand-in for Google Play Games through Prime31's plug-in API, written for this game: an
// in-memory service on this machine. Each call is answered at once through the matching GPGManager
// event. Sign-in succeeds with the local player's id unless a test has set an error to answer with;
// each board keeps every player's best; a board loads a page of 25, best first, ranked from 1: the
// top of the board, or with personalWindow the page around the local player; unlocks are kept;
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
	public const int PageSize = 25;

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
		GPGManager.AnswerSignIn(authenticationError);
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
		GPGManager.AnswerSubmit(leaderboardId, report);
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
		int start = personalWindow ? Math.Max(0, scores.FindIndex(e => e.playerId == LocalPlayerId) - PageSize / 2) : 0;
		GPGManager.AnswerLoad(scores.Skip(start).Take(PageSize).ToList());
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		bool newlyUnlocked = unlockedAchievements.Add(achievementId);
		GPGManager.AnswerUnlock(achievementId, newlyUnlocked);
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		int steps;
		achievementSteps.TryGetValue(achievementId, out steps);
		achievementSteps[achievementId] = steps + numSteps;
		GPGManager.AnswerIncrement(achievementId);
	}
}

#pragma warning disable 67
/// <summary>The service's answers. Events that nothing on this machine can raise (cloud data, sharing, sign-out) are only declared.</summary>
public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action licenseCheckFailedEvent;
	public static event Action<string> profileImageLoadedAtPathEvent;
	public static event Action<string> finishedSharingEvent;
	public static event Action userSignedOutEvent;
	public static event Action<string> reloadDataForKeyFailedEvent;
	public static event Action<string> reloadDataForKeySucceededEvent;
	public static event Action<string> loadCloudDataForKeyFailedEvent;
	public static event Action<int, string> loadCloudDataForKeySucceededEvent;
	public static event Action<string> updateCloudDataForKeyFailedEvent;
	public static event Action<int, string> updateCloudDataForKeySucceededEvent;
	public static event Action<string> clearCloudDataForKeyFailedEvent;
	public static event Action<string> clearCloudDataForKeySucceededEvent;
	public static event Action<string> deleteCloudDataForKeyFailedEvent;
	public static event Action<string> deleteCloudDataForKeySucceededEvent;
	public static event Action<string, string> unlockAchievementFailedEvent;
	public static event Action<string, bool> unlockAchievementSucceededEvent;
	public static event Action<string, string> incrementAchievementFailedEvent;
	public static event Action<string, bool> incrementAchievementSucceededEvent;
	public static event Action<string, string> revealAchievementFailedEvent;
	public static event Action<string> revealAchievementSucceededEvent;
	public static event Action<string, string> submitScoreFailedEvent;
	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static event Action<string, string> loadScoresFailedEvent;
	public static event Action<List<GPGScore>> loadScoresSucceededEvent;
#pragma warning restore 67

	internal static void AnswerUnlock(string achievementId, bool newlyUnlocked)
	{
		if (unlockAchievementSucceededEvent != null)
			unlockAchievementSucceededEvent(achievementId, newlyUnlocked);
	}

	internal static void AnswerIncrement(string achievementId)
	{
		if (incrementAchievementSucceededEvent != null)
			incrementAchievementSucceededEvent(achievementId, false);
	}

	internal static void AnswerSignIn(string error)
	{
		if (error != null && authenticationFailedEvent != null)
			authenticationFailedEvent(error);
		else if (error == null && authenticationSucceededEvent != null)
			authenticationSucceededEvent(PlayGameServices.LocalPlayerId);
	}

	internal static void AnswerSubmit(string leaderboardId, Dictionary<string, object> report)
	{
		if (submitScoreSucceededEvent != null)
			submitScoreSucceededEvent(leaderboardId, report);
	}

	internal static void AnswerLoad(List<GPGScore> scores)
	{
		if (loadScoresSucceededEvent != null)
			loadScoresSucceededEvent(scores);
	}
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
