/*
 * Builds the menu scene's help screen for a given market and checks its page strip. After the
 * tutorial state starts, page 1 shows. An arrow tap turns one page, and a drag moves the strip
 * with the finger and snaps to a page on release. On the TSTORE market the ebook button is shown
 * and opens its page.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job13HelpPagesTests : GameTest
	{
		// The help screen of the menu scene: the buttons under TutorialBase and seven pages under
		// HelpImage, 1100 apart; returns the strip.
		internal static GameObject BuildHelp(ANDROID_MARKET market)
		{
			GameObject text = new GameObject("TextDB");
			text.AddComponent<Platform>().androidMarket = market;
			text.AddComponent<TextDB>();
			UiCamera("UiCamera");
			GameObject tutorial = new GameObject("TutorialBase");
			UiButton("HelpPre", tutorial, -400, -250);
			UiButton("HelpNext", tutorial, 400, -250);
			UiButton("button_back", tutorial, -400, 250);
			// The ebook button's renderer starts off, so the later check that it is on shows the
			// help screen enabled it for this market.
			UiButton("re_cash", tutorial, 0, -250).renderer.enabled = false;
			// Deactivating the tree and then reactivating only the root leaves every button
			// inactive, so any arrow found active later was switched on by the screen.
			tutorial.SetActiveRecursively(false);
			tutorial.active = true;
			GameObject strip = new GameObject("HelpImage");
			for (int i = 1; i <= 7; i++)
			{
				GameObject page = new GameObject("MoveHelp_0" + i);
				page.transform.parent = strip.transform;
				// Page i sits at x 1100·i, so a strip at x −1100 brings page 1 to x 0 and a strip
				// at −2200 brings page 2 there.
				page.transform.localPosition = new Vector3(1100 * i, 0, 200);
			}
			return strip;
		}

		[Fact]
		public void HelpPagesTurnByArrowAndDragWithArrowsAtTheEndsAndTheKoreanTStorePageOpensTheEbook()
		{
			GameObject strip = BuildHelp(ANDROID_MARKET.TSTORE);
			Camera cam = GameObject.Find("UiCamera").camera;
			Transform buttons = GameObject.Find("TutorialBase").transform;
			GameObject pre = buttons.Find("HelpPre").gameObject, next = buttons.Find("HelpNext").gameObject;
			GameObject ebook = buttons.Find("re_cash").gameObject;
			MainLoop();
			Frames(1);
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_TUTORIAL);
			Frames(60);
			Assert.Equal(-1100f, strip.transform.position.x, 2);
			Assert.False(pre.active);
			Assert.True(next.active);
			Assert.True(ebook.renderer.enabled);

			TapObject(cam, next);
			Frames(60);
			Assert.Equal(-2200f, strip.transform.position.x, 2);
			Assert.True(pre.active && next.active);

			// A 500 pixel drag to the left moves the strip 700 and the release snaps to page 3.
			Input.mousePosition = new Vector3(600, 320);
			Input.SetMouseButton(0, true);
			Engine.Step();
			foreach (float x in new float[] { 590, 90 })
			{
				Input.mousePosition = new Vector3(x, 320);
				Engine.Step();
			}
			Assert.Equal(-2900f, strip.transform.position.x, 2);
			Input.SetMouseButton(0, false);
			Frames(60);
			// From −2900 the release carries on to −3300, page 3, instead of falling back to page
			// 2 at −2200.
			Assert.Equal(-3300f, strip.transform.position.x, 2);

			TapObject(cam, ebook);
			Assert.Equal("http://ebook.example/cs.php", Application.lastOpenedURL);
			NoErrors();
		}
	}
}
