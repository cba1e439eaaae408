/*
 * Checks the opening and ending scroll scenes: the strip waits, scrolls on its own, follows a held
 * mouse drag, keeps scrolling after release, and skip leaves through loading for the main menu.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job10OpeningEndingTests : GameTest
	{
		// A scroll scene as the opening and ending levels hold it: root, the strip, markCamera, skip.
		static GameObject ScrollScene(string root, string strip, float x)
		{
			GameObject scene = new GameObject(root);
			GameObject go = new GameObject(strip);
			go.transform.parent = scene.transform;
			go.transform.position = new Vector3(x, 0, 200);
			UiCamera("markCamera").transform.parent = scene.transform;
			UiButton("skip", scene, 400, -280);
			return go;
		}

		/// <summary>
		/// The button stays held after the last move; pressing again while it is held makes no new
		/// press edge, since Input only marks one when the button was up.
		/// </summary>
		static void Drag(float fromX, params float[] toX)
		{
			Input.mousePosition = new Vector3(fromX, 320);
			Input.SetMouseButton(0, true);
			Engine.Step();
			foreach (float x in toX)
			{
				Input.mousePosition = new Vector3(x, 320);
				Engine.Step();
			}
		}

		[Fact]
		public void TheOpeningScrollsFollowsADragAndSkipGoesThroughLoadingToTheMainMenu()
		{
			Engine.RegisterLevel("MainMenu", 2, () => UiCamera("UiCamera"));
			GameObject strip = ScrollScene("OpeningScene", "opening", 1000);
			MainLoop();
			Frames(1);
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_OPENING);
			Frames(100);
			Assert.Equal(1000f, strip.transform.position.x);
			Frames(50);
			// 130 units a second toward -1200 after the 2 s wait.
			Assert.InRange(strip.transform.position.x, 860f, 885f);

			Drag(300, 320);
			float held = strip.transform.position.x;
			// The second drag continues the first hold: a 100-pixel move right, from 320 to 420,
			// carries the strip 120 units left.
			Drag(320, 420);
			Assert.Equal(held - 120f, strip.transform.position.x, 3);
			Input.SetMouseButton(0, false);
			Frames(10);
			Assert.True(strip.transform.position.x < held - 140f);

			TapObject(GameObject.Find("markCamera").camera, GameObject.Find("skip"));
			Frames(10);
			// The strip belongs to the opening scene, so it is gone (tests false) once the main
			// menu level has loaded.
			Assert.False(strip);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU, States.CurrentStateIndex);
			Assert.Equal("MainMenu", Application.loadedLevelName);
			NoErrors();
		}

		[Fact]
		public void AMainAfterTheLastStageShowsTheEndingOnceWithTheDragClampedAtItsEnd()
		{
			GameObject strip = null;
			Engine.RegisterLevel("ending", 3, () => strip = ScrollScene("EndingScene", "ending", 2700));
			Engine.RegisterLevel("MainMenu", 2, () => UiCamera("UiCamera"));
			// Set before MainLoop, so the new Main's handler goes straight to the ending and
			// clears this field, as the next asserts check.
			States.m_FromInGameGoState = GameStateHandler.GAMESTATE.GAME_STATE_ENDING;
			MainLoop();
			Frames(2);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_ENDING, States.CurrentStateIndex);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_NONE, States.m_FromInGameGoState);
			Assert.NotNull(strip);

			// Dragging left pushes the strip right, but never past 2745.
			Drag(600, 580, 380, 300);
			Assert.Equal(2745f, strip.transform.position.x);
			Input.SetMouseButton(0, false);
			Frames(150);
			Assert.True(strip.transform.position.x < 2700f);

			TapObject(GameObject.Find("markCamera").camera, GameObject.Find("skip"));
			Frames(10);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU, States.CurrentStateIndex);
			NoErrors();
		}
	}
}
