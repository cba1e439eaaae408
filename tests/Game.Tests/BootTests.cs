/*
 * Checks where the state handler of a freshly loaded Main level starts: from the splash it reaches
 * the logo, but when Main is reloaded after leaving play it goes to the loading state with the
 * main menu next.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BootTests : GameTest
	{
		[Fact]
		public void SplashLoadsMainAndTheStateHandlerReachesTheLogo()
		{
			// Main is level 1, built by MainLoop(); three frames are enough for the splash to load
			// it and for its handler to enter the logo state.
			Engine.RegisterLevel("Main", 1, () => MainLoop());
			new GameObject("SplashScene").AddComponent<SplashScene>();
			Frames(3);
			Assert.NotNull(GameObject.Find("MainLoop"));
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_LOGO, States.CurrentStateIndex);
			Assert.IsType<StateLogo>(States.CurrentState);
			NoErrors();
		}

		// A return from play reloads Main; the second Main's handler goes to loading, bound for the
		// main menu (GameStateHandler.AddGameState's else branch), not to the logo again.
		[Fact]
		public void ASecondMainAfterLeavingPlayGoesToLoadingTheMainMenu()
		{
			Engine.RegisterLevel("Main", 1, () => MainLoop());
			GameObject first = MainLoop();
			Frames(1);
			Platform platform = new GameObject("Platform").AddComponent<Platform>();
			platform.androidMarket = ANDROID_MARKET.GOOGLE_KOREAN;
			new GameObject("SlideMenu");
			Camera cam = UiCamera("markCamera");
			GameObject stageList = UiButton("button_stage_list", null, 0, 0);
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_PLAYING);
			Frames(2);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_PLAYING, States.CurrentStateIndex);

			Tap(cam.WorldToScreenPoint(stageList.transform.position));
			Frames(2);
			GameObject second = GameObject.Find("MainLoop");
			// A destroyed object tests false, so the first MainLoop must be gone and the one found
			// is the reloaded one.
			Assert.False(first);
			Assert.True(second);
			Assert.Equal("LoadStage", Application.loadedLevelName);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_LOADING, States.CurrentStateIndex);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU, GameData.m_LoadingNextState);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_SELECTCHAPTER, States.m_FromInGameGoState);
			NoErrors();
		}
	}
}
