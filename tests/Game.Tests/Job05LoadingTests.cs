using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job05LoadingTests : GameTest
	{
		GameObject m_Label;

		// The LoadStage level: the Loading root with LoadingScene, its camera, the chapter art plane,
		// the plain loading art, the hidden tap-to-continue button and a label LoadingUIPos places.
		void RegisterLoadStage()
		{
			Engine.RegisterLevel("LoadStage", 3, () =>
			{
				GameObject loading = new GameObject("Loading");
				loading.AddComponent<LoadingScene>();
				Camera cam = UiCamera("LoadCamera");
				cam.transform.parent = loading.transform;
				new GameObject("LoadingPlane").transform.parent = loading.transform;
				GameObject.Find("LoadingPlane").AddComponent<MeshRenderer>();
				new GameObject("loadMain").transform.parent = loading.transform;
				UiButton("nextfloor", loading, 0, 0).renderer.enabled = false;
				m_Label = new GameObject("loadingText");
				m_Label.transform.parent = loading.transform;
				m_Label.active = false;
				m_Label.AddComponent<LoadingUIPos>().cam = cam;
				m_Label.active = true;
			});
		}

		// A mission level as StateGamePlay finds it: the stage root, the slide menu and its camera.
		static void RegisterMission(string name, int index, string root)
		{
			Engine.RegisterLevel(name, index, () =>
			{
				new GameObject(root);
				new GameObject("SlideMenu");
				UiCamera("markCamera");
			});
		}

		static int LoadUntil(GameStateHandler.GAMESTATE state)
		{
			int frames = 0;
			while (States.CurrentStateIndex != state && frames < 400)
			{
				Frames(1);
				frames++;
			}
			return frames;
		}

		// A stage picked from the stage list: loading shows, then the mission named by
		// GameData.StartMissionName is loaded and play starts. The opening and the main menu load
		// by their names the same way.
		[Fact]
		public void LoadingLoadsTheNextLevelByNameAndMovesOn()
		{
			Job07MainMenuTests.StartServices(ANDROID_MARKET.GOOGLE_KOREAN);
			RegisterLoadStage();
			RegisterMission("mission_05", 5, "Mission05");
			GameData.CurrentStage = 5;
			GameData.StartMissionName = "mission_05";
			GameData.m_LoadingNextState = GameStateHandler.GAMESTATE.GAME_STATE_PLAYING;
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_LOADING);
			Frames(2);
			Assert.Equal("LoadStage", Application.loadedLevelName);
			Vector3 label = m_Label.transform.position;
			Assert.Equal(0.85f * 960 - 480, label.x, 2);
			Assert.Equal(0.13f * 640 - 320, label.y, 2);
			Assert.Equal(10.316f, label.z, 2);

			// Past stage 1 the screen stays at least half a second.
			int frames = LoadUntil(GameStateHandler.GAMESTATE.GAME_STATE_PLAYING);
			Assert.True(frames >= 24 && frames < 60, frames + " frames");
			Assert.Equal("mission_05", Application.loadedLevelName);
			Assert.True(GameObject.Find("Mission05"));
			Assert.False(GameObject.Find("Loading"));

			Engine.RegisterLevel("opening", 6, () => { new GameObject("opening"); UiCamera("markCamera"); });
			GameData.m_LoadingNextState = GameStateHandler.GAMESTATE.GAME_STATE_OPENING;
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_LOADING);
			LoadUntil(GameStateHandler.GAMESTATE.GAME_STATE_OPENING);
			Assert.Equal("opening", Application.loadedLevelName);

			Engine.RegisterLevel("MainMenu", 7, () => Job07MainMenuTests.BuildMenuScene());
			StateLoading.beforeStage = 5;
			GameData.m_LoadingNextState = GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU;
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_LOADING);
			LoadUntil(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU);
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Equal(-1, StateLoading.beforeStage);
			Assert.True(TextDB.Instance());
			NoErrors();
		}

		// Entering a new chapter on Google's global market: the chapter's art replaces the plain
		// loading art, an ad shows through a 4.2 s wait, and loading waits for the tap on the
		// continue button. A replay of the same stage is not held for the ad again.
		[Fact]
		public void ANewChapterShowsItsArtAndWaitsForTheTap()
		{
			Job07MainMenuTests.StartServices(ANDROID_MARKET.GOOGLE_GLOBAL);
			RegisterLoadStage();
			RegisterMission("mission_13", 13, "Mission13");
			GameData.CurrentStage = 13;
			GameData.StartMissionName = "mission_13";
			GameData.m_bGoChapterLoad = true;
			GameData.m_LoadingNextState = GameStateHandler.GAMESTATE.GAME_STATE_PLAYING;
			MobclixAndroid.bannerHidden = true;
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_LOADING);
			Frames(3);
			Assert.False(MobclixAndroid.bannerHidden);
			GameObject plane = GameObject.Find("LoadingPlane");
			Assert.Equal("floor_01", plane.renderer.material.mainTexture.name);
			Assert.False(GameObject.Find("loadMain"));
			Assert.False(GameObject.Find("nextfloor").renderer.enabled);

			Frames(210);
			Assert.True(GameObject.Find("nextfloor").renderer.enabled);
			Frames(100);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_LOADING, States.CurrentStateIndex);
			TapObject(GameObject.Find("LoadCamera").camera, GameObject.Find("nextfloor"));
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_PLAYING, States.CurrentStateIndex);
			Assert.Equal("mission_13", Application.loadedLevelName);

			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_LOADING);
			GameData.m_LoadingNextState = GameStateHandler.GAMESTATE.GAME_STATE_PLAYING;
			Assert.True(LoadUntil(GameStateHandler.GAMESTATE.GAME_STATE_PLAYING) < 20);
			NoErrors();
		}
	}
}
