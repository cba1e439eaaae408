/*
 * Checks how UI buttons answer a finger. A press grows the button, and its action runs only after
 * both the finger has lifted and the grow animation has ended, whichever comes last. Finger sets
 * the mouse button and runs frames with it held. The help strip, the stage list and the main menu
 * each show that a press dragged off its button and released elsewhere does nothing and leaves
 * nothing pending for the next tap.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job16ButtonPressTests : GameTest
	{
		/// <summary>
		/// Sets the button state once and then steps the given number of frames with it unchanged.
		/// </summary>
		static void Finger(bool down, int frames = 1)
		{
			Input.SetMouseButton(0, down);
			Frames(frames);
		}

		[Fact]
		public void APressPopsTheButtonAndItsEventComesOnceAfterBothReleaseAndAnimationInEitherOrder()
		{
			GameObject strip = Job13HelpPagesTests.BuildHelp(ANDROID_MARKET.GOOGLE_GLOBAL);
			MainLoop();
			Frames(1);
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_TUTORIAL);
			Frames(60);
			Camera cam = GameObject.Find("UiCamera").camera;
			GameObject next = GameObject.Find("HelpNext");

			// A quick tap: the button pops to 1.3 times its size, the page turns when the pop ends.
			Input.mousePosition = cam.WorldToScreenPoint(next.transform.position);
			Finger(true, 2);
			Assert.InRange(next.transform.localScale.x, 1.1f, 1.3f);
			Finger(false);
			// Straight after the release the strip is still on page 1, because the turn waits for
			// the pop to end.
			Assert.Equal(-1100f, strip.transform.position.x);
			Frames(15);
			Assert.Equal(Vector3.one, next.transform.localScale);
			// After 15 more frames the scale is back to one and the strip has begun moving left.
			Assert.True(strip.transform.position.x < -1100f);
			Frames(60);
			Assert.Equal(-2200f, strip.transform.position.x, 2);

			// A long press: nothing until the finger lifts, then one page.
			Finger(true, 40);
			// Forty frames held, well past the pop, and the strip has not moved: the lift is still
			// required.
			Assert.Equal(-2200f, strip.transform.position.x, 2);
			Finger(false, 60);
			Assert.Equal(-3300f, strip.transform.position.x, 2);

			// A hidden button neither pops nor acts, and leaves no release behind for the next press.
			GameObject ebook = GameObject.Find("re_cash");
			string url = Application.lastOpenedURL;
			Input.mousePosition = cam.WorldToScreenPoint(ebook.transform.position);
			Finger(true, 2);
			// On this market re_cash has its renderer off, so its scale stays at one and the later
			// check shows no URL was opened.
			Assert.Equal(Vector3.one, ebook.transform.localScale);
			Finger(false, 20);
			Assert.Equal(url, Application.lastOpenedURL);
			Input.mousePosition = cam.WorldToScreenPoint(next.transform.position);
			Finger(true, 40);
			// The new press on HelpNext does not turn the page early, so no release was left over
			// from the hidden button.
			Assert.Equal(-3300f, strip.transform.position.x, 2);
			Finger(false, 60);
			Assert.Equal(-4400f, strip.transform.position.x, 2);
			NoErrors();
		}
			[Fact]
		public void OnTheStageListAPressSlidOffAndReleasedOutsideEveryButtonIsDroppedAndTheNextTapIsTheOneThatCounts()
		{
			// mission_01 is registered so that the final tap on stage 1 has a level to load.
			Engine.RegisterLevel("mission_01", 4, () =>
			{
				new GameObject("SlideMenu");
				UiCamera("markCamera");
			});
			Job12StageSelectTests.SaveProgress();
			Job12StageSelectTests.BuildStageSelect();
			MainLoop();
			Frames(1);
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_SELECTSTAGE);
			Frames(60);
			Camera cam = GameObject.Find("UiCamera").camera;
			GameObject board = GameObject.Find("Stage02").transform.Find("BackBoard").gameObject;

			Input.mousePosition = cam.WorldToScreenPoint(board.transform.position);
			Finger(true, 20);
			// The release at (900, 40) is away from every button, and a later tap on the same spot
			// also leaves the state unchanged.
			Input.mousePosition = new Vector3(900, 40);
			Finger(false, 20);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_SELECTSTAGE, States.CurrentStateIndex);
			Tap(new Vector3(900, 40));
			Frames(20);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_SELECTSTAGE, States.CurrentStateIndex);

			// The dropped press on stage 2 does not stand in for the next one.
			TapObject(cam, GameObject.Find("Stage01").transform.Find("BackBoard").gameObject);
			Assert.Equal("mission_01", GameData.StartMissionName);
			Assert.Equal("mission_01", Application.loadedLevelName);
			NoErrors();
		}

		[Fact]
		public void OnTheMainMenuAPressSlidOffPlayAndReleasedOutsideEveryButtonIsDroppedAndInfoStillOpens()
		{
			Camera ui = Job07MainMenuTests.EnterMenu(ANDROID_MARKET.GOOGLE_GLOBAL);
			Frames(110);
			Input.mousePosition = ui.WorldToScreenPoint(GameObject.Find("button_play").transform.position);
			Finger(true, 20);
			Input.mousePosition = new Vector3(900, 600);
			Finger(false, 20);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU, States.CurrentStateIndex);

			Job07MainMenuTests.TapUi(ui, "button_info");
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_INFO, States.CurrentStateIndex);
			NoErrors();
		}
	}
}
