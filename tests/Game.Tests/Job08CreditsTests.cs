using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job08CreditsTests : GameTest
	{
		static float PanelY()
		{
			return GameObject.Find("DevelopInfo").transform.position.y;
		}

		// Info slides the credits panel in over the hidden menu with only a back button; back
		// snaps it away and brings the menu back, also when pressed while the panel still slides.
		[Fact]
		public void CreditsSlideInAndBackReturnsToTheMenu()
		{
			Camera ui = Job07MainMenuTests.EnterMenu(ANDROID_MARKET.GOOGLE_GLOBAL);
			Frames(110);
			Job07MainMenuTests.TapUi(ui, "button_info");
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_INFO, States.CurrentStateIndex);
			Assert.True(GameObject.Find("credits"));
			Assert.True(GameObject.Find("button_back"));
			Assert.False(GameObject.Find("button_play"));
			Assert.False(GameObject.Find("title"));
			Frames(200);
			Assert.Equal(100f, PanelY(), 1);

			Job07MainMenuTests.TapUi(ui, "button_back");
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU, States.CurrentStateIndex);
			Assert.Equal(-505f, PanelY(), 1);
			Assert.False(GameObject.Find("credits"));
			Assert.False(GameObject.Find("button_back"));
			Assert.True(GameObject.Find("button_play"));

			Job07MainMenuTests.TapUi(ui, "button_info");
			Job07MainMenuTests.TapUi(ui, "button_back");
			Frames(250);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU, States.CurrentStateIndex);
			Assert.Equal(-505f, PanelY(), 1);
			NoErrors();
		}
	}
}
