// Stands in for OpenFeint's Android bridge for Unity (OpenFeintFacade; the game's own OpenFeint class is in
// src): nothing is sent; the player counts as logged in once Init ran, and scores, achievements and the
// screens opened are recorded (static, as the one OpenFeint session of the app).
using System.Collections.Generic;
using UnityEngine;

public class OpenFeintFacade
{
	public class Score
	{
		public string leaderboardId;
		public int score;
	}

	public class Progress
	{
		public int achievementId;
		public float percentComplete;
		public bool showNotification;
	}

	public static bool initialized;
	public static string appName;
	public static readonly List<Score> scoresSubmitted = new List<Score>();
	public static readonly List<int> achievementsUnlocked = new List<int>();
	public static readonly List<Progress> achievementsUpdated = new List<Progress>();
	public static int leaderboardsLaunched;
	public static int achievementsLaunched;

	public void Init(string name, string productKey, string productSecret, string appId, int flags)
	{
		initialized = true;
		appName = name;
		Debug.Log("[openfeint] Init " + name);
	}

	public bool isInitialized()
	{
		return initialized;
	}

	public bool isUserLoggedIn()
	{
		return initialized;
	}

	public void SubmitScore(string leaderboardId, int score)
	{
		Score s = new Score();
		s.leaderboardId = leaderboardId;
		s.score = score;
		scoresSubmitted.Add(s);
		Debug.Log("[openfeint] SubmitScore " + leaderboardId + " " + score);
	}

	public void UnlockAchievement(int achievementId)
	{
		achievementsUnlocked.Add(achievementId);
		Debug.Log("[openfeint] UnlockAchievement " + achievementId);
	}

	public void UpdateAchievement(int achievementId, float percentComplete, bool showNotification)
	{
		Progress p = new Progress();
		p.achievementId = achievementId;
		p.percentComplete = percentComplete;
		p.showNotification = showNotification;
		achievementsUpdated.Add(p);
		Debug.Log("[openfeint] UpdateAchievement " + achievementId + " " + percentComplete);
	}

	public void LaunchLeaderboards()
	{
		leaderboardsLaunched++;
	}

	public void LaunchAchievements()
	{
		achievementsLaunched++;
	}

	public static void Reset()
	{
		initialized = false;
		appName = null;
		scoresSubmitted.Clear();
		achievementsUnlocked.Clear();
		achievementsUpdated.Clear();
		leaderboardsLaunched = 0;
		achievementsLaunched = 0;
	}
}
