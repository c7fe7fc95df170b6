// Stand-in for the Play Game Services plug-in (Prime31-style; not available here).
// A local player: authenticate signs in at once; scores and achievement steps are kept in memory;
// every result event is raised at once, during the call. The achievements are read from
// PlayGameServices/achievements.txt beside the program. show* calls log what would be shown.
//
// Time scopes: GameServicesManager passes (GPGLeaderboardTimeScope)((int)LeaderboardTimeScope + 1),
// so the game's scope Today 0, Week 1, AllTime 2 becomes Today 1, Week 2, AllTime 3 here
// (-1 is Unknown, as no game value maps to it).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The game's leaderboard time scope (named by GameServicesManager, Title and Result).</summary>
public enum LeaderboardTimeScope
{
	Today = 0,
	Week = 1,
	AllTime = 2,
}

public enum GPGLeaderboardTimeScope
{
	Unknown = -1,
	Today = 1,
	Week = 2,
	AllTime = 3,
}

public class GPGAchievementMetadata
{
	public const int TYPE_STANDARD = 0;
	public const int TYPE_INCREMENTAL = 1;
	public const int STATE_UNLOCKED = 0;
	public const int STATE_REVEALED = 1;

	public string achievementId;
	public int type;
	public int state = STATE_REVEALED;
	public int completedSteps;
	public int numberOfSteps;

	public GPGAchievementMetadata Copy()
	{
		return (GPGAchievementMetadata)MemberwiseClone();
	}
}

/// <summary>Holds the result events of the PlayGameServices calls.</summary>
public class GPGManager : MonoBehaviour
{
	public static event Action<string> authenticationSucceededEvent;
	/// <summary>
	/// Nothing in this stub raises this event, since authenticate always signs in, while the
	/// plug-in raises it when sign-in fails.
	/// </summary>
	public static event Action<string> authenticationFailedEvent;
	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static event Action<string, string> submitScoreFailedEvent;
	public static event Action<string, bool> unlockAchievementSucceededEvent;
	public static event Action<string, string> unlockAchievementFailedEvent;
	public static event Action<string, bool> incrementAchievementSucceededEvent;
	public static event Action<string, string> incrementAchievementFailedEvent;

	internal static void AuthenticationSucceeded(string playerName)
	{
		if (authenticationSucceededEvent != null) authenticationSucceededEvent(playerName);
	}
	internal static void SubmitScoreSucceeded(string leaderboardId, Dictionary<string, object> result)
	{
		if (submitScoreSucceededEvent != null) submitScoreSucceededEvent(leaderboardId, result);
	}
	internal static void SubmitScoreFailed(string leaderboardId, string error)
	{
		if (submitScoreFailedEvent != null) submitScoreFailedEvent(leaderboardId, error);
	}
	internal static void UnlockAchievementSucceeded(string achievementId, bool newlyUnlocked)
	{
		if (unlockAchievementSucceededEvent != null) unlockAchievementSucceededEvent(achievementId, newlyUnlocked);
	}
	internal static void UnlockAchievementFailed(string achievementId, string error)
	{
		if (unlockAchievementFailedEvent != null) unlockAchievementFailedEvent(achievementId, error);
	}
	internal static void IncrementAchievementSucceeded(string achievementId, bool newlyUnlocked)
	{
		if (incrementAchievementSucceededEvent != null) incrementAchievementSucceededEvent(achievementId, newlyUnlocked);
	}
	internal static void IncrementAchievementFailed(string achievementId, string error)
	{
		if (incrementAchievementFailedEvent != null) incrementAchievementFailedEvent(achievementId, error);
	}
}

public static class PlayGameServices
{
	public const string PlayerName = "LocalPlayer";

	private static bool s_debugLog;
	private static bool s_signedIn;
	private static Dictionary<string, long> s_bestScores = new Dictionary<string, long>();
	private static List<GPGAchievementMetadata> s_achievements;

	public static void enableDebugLog(bool shouldEnable)
	{
		s_debugLog = shouldEnable;
	}

	public static void authenticate()
	{
		Log("authenticate()");
		s_signedIn = true;
		GPGManager.AuthenticationSucceeded(PlayerName);
	}

	public static bool isSignedIn()
	{
		return s_signedIn;
	}

	/// <summary>Keeps the best score of each leaderboard.</summary>
	public static void submitScore(string leaderboardId, long score)
	{
		Log("submitScore(" + leaderboardId + ", " + score + ")");
		if (!s_signedIn)
		{
			GPGManager.SubmitScoreFailed(leaderboardId, "not signed in");
			return;
		}
		long best;
		if (!s_bestScores.TryGetValue(leaderboardId, out best) || score > best)
		{
			s_bestScores[leaderboardId] = score;
		}
		Dictionary<string, object> result = new Dictionary<string, object>();
		result["score"] = score;
		GPGManager.SubmitScoreSucceeded(leaderboardId, result);
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
	{
		long best;
		string shown = s_bestScores.TryGetValue(leaderboardId, out best) ? best.ToString() : "no score";
		UnityEngine.Debug.Log("PlayGameServices.showLeaderboard(" + leaderboardId + ", " + timeScope + "): " + shown);
	}

	public static void showAchievements()
	{
		List<string> lines = new List<string>();
		foreach (GPGAchievementMetadata a in Achievements())
		{
			string progress = (a.type == GPGAchievementMetadata.TYPE_INCREMENTAL) ? " " + a.completedSteps + "/" + a.numberOfSteps : "";
			lines.Add(a.achievementId + (a.state == GPGAchievementMetadata.STATE_UNLOCKED ? " unlocked" : " locked") + progress);
		}
		UnityEngine.Debug.Log("PlayGameServices.showAchievements(): " + string.Join(", ", lines));
	}

	/// <summary>
	/// showsCompletionNotification is ignored in this stub, and nothing is shown on unlock, while
	/// the plug-in can show the Play Games completion pop-up when it is true.
	/// </summary>
	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		Log("unlockAchievement(" + achievementId + ")");
		GPGAchievementMetadata a;
		string error = Check(achievementId, out a);
		if (error != null)
		{
			GPGManager.UnlockAchievementFailed(achievementId, error);
			return;
		}
		bool newlyUnlocked = (a.state != GPGAchievementMetadata.STATE_UNLOCKED);
		a.state = GPGAchievementMetadata.STATE_UNLOCKED;
		a.completedSteps = a.numberOfSteps;
		GPGManager.UnlockAchievementSucceeded(achievementId, newlyUnlocked);
	}

	/// <summary>Adds steps to an incremental achievement; it unlocks when the steps reach the total.</summary>
	public static void incrementAchievement(string achievementId, int numSteps)
	{
		Log("incrementAchievement(" + achievementId + ", " + numSteps + ")");
		GPGAchievementMetadata a;
		string error = Check(achievementId, out a);
		if (error == null && a.type != GPGAchievementMetadata.TYPE_INCREMENTAL)
		{
			error = "not an incremental achievement";
		}
		if (error == null && numSteps <= 0)
		{
			error = "the number of steps must be positive";
		}
		if (error != null)
		{
			GPGManager.IncrementAchievementFailed(achievementId, error);
			return;
		}
		a.completedSteps = Math.Min(a.numberOfSteps, a.completedSteps + numSteps);
		bool newlyUnlocked = false;
		if (a.completedSteps >= a.numberOfSteps && a.state != GPGAchievementMetadata.STATE_UNLOCKED)
		{
			a.state = GPGAchievementMetadata.STATE_UNLOCKED;
			newlyUnlocked = true;
		}
		GPGManager.IncrementAchievementSucceeded(achievementId, newlyUnlocked);
	}

	/// <summary>Copies of the achievements' current state; empty when not signed in.</summary>
	public static List<GPGAchievementMetadata> getAllAchievementMetadata()
	{
		List<GPGAchievementMetadata> list = new List<GPGAchievementMetadata>();
		if (s_signedIn)
		{
			foreach (GPGAchievementMetadata a in Achievements())
			{
				list.Add(a.Copy());
			}
		}
		return list;
	}

	private static string Check(string achievementId, out GPGAchievementMetadata found)
	{
		found = null;
		if (!s_signedIn)
		{
			return "not signed in";
		}
		foreach (GPGAchievementMetadata a in Achievements())
		{
			if (a.achievementId == achievementId)
			{
				found = a;
				return null;
			}
		}
		return "unknown achievement id";
	}

	/// <summary>Reads achievements.txt once: lines "achievementId TAB totalSteps" (0 or 1 = standard), # comments.</summary>
	private static List<GPGAchievementMetadata> Achievements()
	{
		if (s_achievements != null)
		{
			return s_achievements;
		}
		s_achievements = new List<GPGAchievementMetadata>();
		foreach (string[] cols in Listing.Read("PlayGameServices", "achievements.txt", "achievement"))
		{
			int steps = 0;
			if (cols.Length > 1)
			{
				int.TryParse(cols[1].Trim(), out steps);
			}
			GPGAchievementMetadata a = new GPGAchievementMetadata();
			a.achievementId = cols[0].Trim();
			a.type = (steps > 1) ? GPGAchievementMetadata.TYPE_INCREMENTAL : GPGAchievementMetadata.TYPE_STANDARD;
			a.numberOfSteps = Math.Max(steps, 1);
			s_achievements.Add(a);
		}
		return s_achievements;
	}

	private static void Log(string call)
	{
		if (s_debugLog)
		{
			UnityEngine.Debug.Log("PlayGameServices." + call);
		}
	}
}
