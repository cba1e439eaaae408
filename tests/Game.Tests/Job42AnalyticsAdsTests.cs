/*
 * Checks that analytics sessions, timed events and the banner ad follow scene loads and the market
 * setting. Each test builds the service objects with Services and can register stage scenes with
 * RegisterStage. It then loads scenes, steps frames and reads the static counters that
 * FlurryAndroid and MobclixAndroid record. Services runs before any scene load or frame stepping,
 * so the service objects already exist when the scenes start.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job42AnalyticsAdsTests : GameTest
	{
		// The kept service object with the modules, and the banner parent.
		static void Services(ANDROID_MARKET market)
		{
			Job02LogoTests.LogoServices(market);
			new GameObject("MobclixParent").AddComponent<MobclixParent>();
		}

		// A stage's caption (which places the banner) and its controller (which opens the timed
		// mission event).
		static void RegisterStage()
		{
			// The banner test sets GameData.CurrentStage to 7 before loading this scene and
			// expects the event name mission_07.
			Engine.RegisterLevel("Mission07", 7, () =>
			{
				new GameObject("Main Camera").AddComponent<Camera>().tag = "MainCamera";
				GameObject caption = new GameObject("MissionText");
				GameObject text = new GameObject("Text");
				text.transform.parent = caption.transform;
				text.AddComponent<MeshFilter>();
				text.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
				caption.AddComponent<MissionText>().text = text.AddComponent<ExText>();
				GameObject control = new GameObject("ControllerManager");
				// The controller gets an AttackCamera, the same wiring BuildLevel gives it in the
				// in-level tests.
				control.AddComponent<ControllerManager>().attackCamera = new GameObject("AttackCamera").AddComponent<Camera>();
			});
			Engine.RegisterLevel("MainMenu", 3, () => new GameObject("_MainMenuProcess").AddComponent<MainMenuProcess>());
		}

		[Fact]
		public void TheSessionStartsWhenTheLogosEndAndEndsWhenTheGameQuits()
		{
			// The logo scene without logos: its end starts the modules at once.
			Engine.RegisterLevel("LogoSample", 2, () =>
			{
				Services(ANDROID_MARKET.GOOGLE_GLOBAL);
				GameObject logoScene = new GameObject("LogoScene");
				Camera cam = new GameObject("Main Camera").AddComponent<Camera>();
				cam.tag = "MainCamera";
				cam.transform.parent = logoScene.transform;
				logoScene.AddComponent<LogoFadeInOut>().logoRenderer = new Renderer[0];
			});
			MainLoop();
			// Polls one frame at a time, at most ten frames, so a state that never arrives fails
			// the assert below instead of hanging.
			for (int i = 0; i < 10 && States.CurrentStateIndex != GameStateHandler.GAMESTATE.GAME_STATE_LOADING; i++)
				Frames(1);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_LOADING, States.CurrentStateIndex);
			// By the time the loading state is reached, exactly one session has started and none
			// has ended.
			Assert.Equal(new[] { "YOUR_FLURRY_API_KEY_1" }, FlurryAndroid.sessionsStarted);
			Assert.StartsWith("com.", FlurryAndroid.appCircle);
			Assert.Equal(0, FlurryAndroid.sessionsEnded);

			// Quitting and then stepping one frame runs the quit handling, so sessionsEnded goes
			// from 0 to 1.
			Application.Quit();
			Engine.Run(1);
			Assert.Equal(1, FlurryAndroid.sessionsEnded);
			NoErrors();
		}

		[Fact]
		public void AStageIsATimedEventAndShowsTheBannerWhichTheMainMenuHides()
		{
			Services(ANDROID_MARKET.GOOGLE_GLOBAL);
			// One frame lets the service objects start before any stage scene loads.
			Frames(1);
			RegisterStage();
			GameData.CurrentStage = 7;
			Application.LoadLevel("Mission07");
			// Two frames let the stage's caption and controller start, which places the banner and
			// opens the mission event.
			Frames(2);
			Assert.True(GameObject.Find("MobclixParent"));
			Assert.Equal(1, MobclixAndroid.bannersCreated);
			Assert.Equal(MobclixAndroidAd.BANNER_320x50, MobclixAndroid.bannerType);
			Assert.Equal(new Vector2(320f, 590f), new Vector2(MobclixAndroid.bannerX, MobclixAndroid.bannerY));
			Assert.False(MobclixAndroid.bannerHidden);
			// Assert.Single also fails if the stage logged more than one event.
			FlurryAndroid.LoggedEvent mission = Assert.Single(FlurryAndroid.events);
			Assert.Equal("mission_07", mission.name);
			Assert.True(mission.timed);

			// The result screen ends the stage's timed event; the main menu hides the banner.
			FlurryManager.Instance().EndTimeEvent();
			// The ended timed event carries the same name the stage opened, mission_07.
			Assert.Equal(new[] { "mission_07" }, FlurryAndroid.timedEventsEnded);
			Application.LoadLevel("MainMenu");
			Frames(2);
			Assert.True(MobclixAndroid.bannerHidden);
			NoErrors();
		}

		[Fact]
		public void OffTheGlobalStoreThereIsNoBannerAndTheMenuLeavesAdsAlone()
		{
			// With GOOGLE_KOREAN no MobclixParent exists after the first frame, so no banner is
			// ever created; the main menu still sets adsHide but never hides a banner.
			Services(ANDROID_MARKET.GOOGLE_KOREAN);
			Frames(1);
			Assert.False(GameObject.Find("MobclixParent"));
			RegisterStage();
			Application.LoadLevel("Mission07");
			Frames(2);
			Application.LoadLevel("MainMenu");
			Frames(2);
			Assert.Equal(0, MobclixAndroid.bannersCreated);
			Assert.False(MobclixAndroid.bannerHidden);
			Assert.True(MobclixUserManager.adsHide);
			NoErrors();
		}

		[Fact]
		public void AnEmptyEventNameOrEndingWithNoTimedEventSendsNothing()
		{
			Services(ANDROID_MARKET.GOOGLE_GLOBAL);
			Frames(1);
			// A timed event with an empty name logs nothing, so the EndTimeEvent that follows has
			// no open timed event to end.
			FlurryManager.Instance().LogEvent(string.Empty, true);
			FlurryManager.Instance().EndTimeEvent();
			Assert.Empty(FlurryAndroid.events);
			Assert.Empty(FlurryAndroid.timedEventsEnded);

			// A non-timed event is logged but opens nothing, so EndTimeEvent still sends no end.
			FlurryManager.Instance().LogEvent("Buy Character : Akita", false);
			FlurryManager.Instance().EndTimeEvent();
			Assert.Single(FlurryAndroid.events);
			Assert.Empty(FlurryAndroid.timedEventsEnded);
			NoErrors();
		}
	}
}
