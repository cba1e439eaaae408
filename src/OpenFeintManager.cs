/*
 * Wraps an OpenFeintFacade for leaderboard scores and achievements, and does nothing in the
 * editor. The first Start stores the static instance. OpenFeintInit then builds the
 * stage-to-leaderboard table and the achievement-to-id table, creates the facade once, and
 * initialises it when no user is logged in. The static report, update and launch methods call the
 * facade only when a user is logged in, and they read the tables through Instance(). OpenFeintInit
 * must therefore run on that instance before any of them is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpenFeintManager : MonoBehaviour
{
	private const string appName = "Shinobi ZIN";

	private const string key = "YOUR_OPENFEINT_PRODUCT_KEY";

	private const string secret = "YOUR_OPENFEINT_PRODUCT_SECRET";

	private const string id = "YOUR_OPENFEINT_APP_ID";

	private static OpenFeintManager instance = null;

	private Dictionary<int, string> leaderBoardList;

	private Dictionary<ACHIEVEMENT, int> achievementsList;

	private static OpenFeintFacade openFeint;

	public static OpenFeintManager Instance()
	{
		return instance;
	}

	private void Awake()
	{
	}

	private void Start()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	private void InitLeaderBoard()
	{
		leaderBoardList = new Dictionary<int, string>();
		// Stage i maps to num + 10*(i-1), stored as a string. When a result hits one of the listed
		// values, both the id and the base shift, so every later stage moves too. For example,
		// stage 30 first gives 1060267, which becomes 1060347, and the base becomes 1060057, so
		// stage 31 gets 1060357.
		int num = 1059977;
		for (int i = 1; i < 61; i++)
		{
			int num2 = num + 10 * (i - 1);
			if (num2 == 1060267)
			{
				num2 += 80;
				num += 80;
			}
			else if (num2 == 1060427 || num2 == 1060457 || num2 == 1060477 || num2 == 1060517 || num2 == 1060537)
			{
				num += 10;
				num2 += 10;
			}
			leaderBoardList.Add(i, string.Empty + num2);
		}
	}

	private void InitAchievement()
	{
		achievementsList = new Dictionary<ACHIEVEMENT, int>();
		int num = 1482232;
		// ACHIEVEMENT values 0 to 19 map to ids spaced 10 apart, starting at num.
		for (int i = 0; i < 20; i++)
		{
			achievementsList.Add((ACHIEVEMENT)i, num + 10 * i);
		}
	}

	public static void ReportScore(int curStage, int score)
	{
		if (!Application.isEditor)
		{
			// Throws if curStage is not a key from 1 to 60, or if the tables were never built.
			string leaderBoardId = Instance().leaderBoardList[curStage];
			if (openFeint.isUserLoggedIn())
			{
				openFeint.SubmitScore(leaderBoardId, score);
			}
		}
	}

	public static void UnlockAchievement(ACHIEVEMENT achi)
	{
		if (!Application.isEditor)
		{
			int achi2 = Instance().achievementsList[achi];
			if (openFeint.isUserLoggedIn())
			{
				openFeint.UnlockAchievement(achi2);
			}
		}
	}

	public static void OpenLeaderboards()
	{
		if (!Application.isEditor && openFeint.isUserLoggedIn())
		{
			openFeint.LaunchLeaderboards();
		}
	}

	public static void OpenAchievements()
	{
		if (!Application.isEditor && openFeint.isUserLoggedIn())
		{
			openFeint.LaunchAchievements();
		}
	}

	public static void UpdateAchievement(ACHIEVEMENT achi, float percentage)
	{
		if (!Application.isEditor)
		{
			int achi2 = Instance().achievementsList[achi];
			// Only a percentage of at least 100 is sent, so partial progress is dropped.
			if (openFeint.isUserLoggedIn() && percentage >= 100f)
			{
				openFeint.UpdateAchievement(achi2, percentage, false);
			}
		}
	}

	private static void Init()
	{
		if (!Application.isEditor && !openFeint.isUserLoggedIn() && !openFeint.isInitialized())
		{
			Debug.Log("---- INIT OpenFeint ----");
			openFeint.Init(appName, key, secret, id, 0);
		}
	}

	public void OpenFeintInit()
	{
		if (openFeint != null)
		{
			return;
		}
		InitLeaderBoard();
		InitAchievement();
		openFeint = new OpenFeintFacade();
		Init();
	}
}
