/*
 * Checks the back key's quit prompt from the main menu: its message, its buttons, and what Cancel
 * and Quit each do.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job06BackKeyTests : GameTest
	{
		/// <summary>
		/// Held for one frame, then released, so the key's press edge lasts a single frame before
		/// it is cleared.
		/// </summary>
		static void PressEscape()
		{
			Input.SetKey(KeyCode.Escape, true);
			Frames(1);
			Input.SetKey(KeyCode.Escape, false);
			Frames(1);
		}

		// The back key asks before quitting: Cancel leaves the game where it was, Quit ends it.
		[Fact]
		public void EscapeAsksToQuitAndItsQuitButtonQuits()
		{
			Job07MainMenuTests.EnterMenu(ANDROID_MARKET.GOOGLE_GLOBAL);
			PressEscape();
			Assert.Equal(1, EtceteraAndroid.alertsShown);
			Assert.Equal("Quit the game?", EtceteraAndroid.alertMessage);
			Assert.Equal(new[] { "Quit", "Cancel" }, EtceteraAndroid.alertButtons);
			// The message comes from TextDB's string 411, not from a literal.
			Assert.Equal(TextDB.Instance().GetString(411), EtceteraAndroid.alertMessage);

			Assert.True(EtceteraAndroidManager.ClickAlertButton("Cancel"));
			Frames(2);
			Assert.False(Engine.QuitRequested);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU, States.CurrentStateIndex);

			PressEscape();
			Assert.Equal(2, EtceteraAndroid.alertsShown);
			Assert.True(EtceteraAndroidManager.ClickAlertButton("Quit"));
			Assert.True(Engine.QuitRequested);
			Assert.Equal(0, Engine.Run(5));
			NoErrors();
		}
	}
}
