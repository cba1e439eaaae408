using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job02LogoTests : GameTest
	{
		Renderer[] m_Logos;
		GameObject m_Rating;

		// What the LogoSample scene holds: the kept service object (Platform, TextDB, NtData and the
		// modules the logo starts) and the LogoScene root with its camera, logos and rating screen.
		void RegisterLogoScene(ANDROID_MARKET market)
		{
			Engine.RegisterLevel("LogoSample", 2, () =>
			{
				LogoServices(market);

				GameObject root = new GameObject("LogoScene");
				Camera cam = new GameObject("Main Camera").AddComponent<Camera>();
				cam.tag = "MainCamera";
				cam.transform.parent = root.transform;
				m_Logos = new Renderer[2];
				for (int i = 0; i < m_Logos.Length; i++)
				{
					GameObject logo = new GameObject("logo" + i);
					logo.transform.parent = root.transform;
					m_Logos[i] = logo.AddComponent<MeshRenderer>();
					m_Logos[i].sharedMaterial = new Material(Shader.Find("Transparent/Diffuse"));
				}
				m_Rating = new GameObject("GameRating");
				m_Rating.transform.parent = root.transform;
				m_Rating.AddComponent<MeshRenderer>();
				m_Rating.SetActiveRecursively(false);
				LogoFadeInOut fade = root.AddComponent<LogoFadeInOut>();
				fade.logoRenderer = m_Logos;
				fade.gameRating = m_Rating;
			});
			MainLoop();
		}

		// The kept service object with the modules the logo starts.
		internal static void LogoServices(ANDROID_MARKET market)
		{
			GameObject services = new GameObject("TextDB");
			services.AddComponent<Platform>().androidMarket = market;
			services.AddComponent<TextDB>();
			services.AddComponent<NtData>();
			services.AddComponent<TapjoyManager>();
			services.AddComponent<FlurryManager>();
			services.AddComponent<OpenFeintManager>();
		}

		static float Alpha(Renderer logo)
		{
			return logo.sharedMaterial.GetColor("_Color").a;
		}

		[Fact]
		public void LogosFadeInAndOutInTurnThenAFirstLaunchLoadsTheOpening()
		{
			RegisterLogoScene(ANDROID_MARKET.GOOGLE_GLOBAL);
			int dtsAsked = com.dts.DtsPlugin.phoneNumberRequests;
			Frames(3);
			Assert.IsType<StateLogo>(States.CurrentState);
			Assert.True(Alpha(m_Logos[0]) < 0.1f);
			Assert.Equal(0f, Alpha(m_Logos[1]));

			// Each logo is shown fully, alone, and gone again before the next one comes.
			int shown0 = -1, gone0 = -1, shown1 = -1;
			for (int frame = 0; frame < 600 && States.CurrentStateIndex == GameStateHandler.GAMESTATE.GAME_STATE_LOGO; frame++)
			{
				Frames(1);
				float a0 = Alpha(m_Logos[0]), a1 = Alpha(m_Logos[1]);
				Assert.False(a0 > 0f && a1 > 0f, "both logos showing at frame " + frame);
				if (shown0 < 0 && a0 >= 1f)
					shown0 = frame;
				if (shown0 >= 0 && gone0 < 0 && a0 <= 0f)
					gone0 = frame;
				if (shown1 < 0 && a1 >= 1f)
					shown1 = frame;
			}
			Assert.True(shown0 > 0 && gone0 > shown0 + 75 && shown1 > gone0, shown0 + " " + gone0 + " " + shown1);
			Assert.True(Alpha(m_Logos[1]) <= 0f);

			// A fresh save still needs the user confirmed, so loading leads to the opening.
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_LOADING, States.CurrentStateIndex);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_OPENING, GameData.m_LoadingNextState);
			Assert.False(GameObject.Find("LogoScene"));
			Assert.True(TextDB.Instance());
			Assert.Equal("Cancel", TextDB.Instance().GetString(401));
			// The modules started: Tapjoy connected with the global id, Flurry's app circle, the phone number asked.
			Assert.Equal("YOUR_TAPJOY_GLOBAL_APP_ID", com.tapjoy.TapjoyConnect.appId);
			Assert.StartsWith("com.", FlurryAndroid.appCircle);
			Assert.Equal(dtsAsked + 1, com.dts.DtsPlugin.phoneNumberRequests);
			NoErrors();
		}

		[Fact]
		public void TStoreShowsTheRatingScreenAndAConfirmedUserGoesToTheMainMenu()
		{
			QuarezaNetworkData saved = new QuarezaNetworkData();
			saved.quarezaNtData.isNeedConfirm = false;
			string xml = SaveLoadHelper.SerializeObject(typeof(QuarezaNetworkData), saved);
			SaveLoadHelper.CreateXML("bb18295yvcsa", ref xml);
			RegisterLogoScene(ANDROID_MARKET.TSTORE);

			bool ratingShown = false;
			for (int frame = 0; frame < 800 && States.CurrentStateIndex != GameStateHandler.GAMESTATE.GAME_STATE_LOADING; frame++)
			{
				Frames(1);
				if (m_Rating && m_Rating.active)
				{
					ratingShown = true;
					Assert.True(Alpha(m_Logos[1]) <= 0f);
				}
			}
			Assert.True(ratingShown);
			// The game starts once: one loading screen, one analytics session.
			Frames(3);
			Assert.Equal(1, FlurryAndroid.sessionsStarted.Count);
			Assert.Equal("LoadStage", Application.loadedLevelName);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_LOADING, States.CurrentStateIndex);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU, GameData.m_LoadingNextState);
			// T store text is Korean whatever the device says; its offer wall is Tnk, not Tapjoy.
			Assert.Equal(LANGUAGE.KOR, TextDB.Instance().GetCurrentLanguage());
			Assert.True(TapjoyManager.Instance().UsedTnkModule());
			Assert.Null(com.tapjoy.TapjoyConnect.appId);
			NoErrors();
		}
	}
}
