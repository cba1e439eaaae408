/*
 * Checks the UI layout on a 1280x800 screen. PixelCamera makes world x and y match screen pixels,
 * and At places a mesh on a given layer. ResolutionRateSetRePos on a menu root scales its buttons
 * from the 960x640 design size, while the backdrop and the chapter lock keep their places.
 * SetPauseBtnPos and SetGameUIPos pin the pause button and the item counter near screen corners,
 * and two frames let them run before positions are read.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job17ScreenLayoutTests : GameTest
	{
		// A camera whose world x and y are the screen's pixels, as the game's UI cameras are set up.
		static Camera PixelCamera(string name)
		{
			Camera cam = UiCamera(name);
			cam.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
			return cam;
		}

		static GameObject At(string name, GameObject parent, float x, float y, int layer)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.parent = parent.transform;
			go.transform.position = new Vector3(x, y, 50);
			go.layer = layer;
			go.AddComponent<MeshRenderer>();
			return go;
		}

		static void Near(float x, float y, GameObject go)
		{
			Assert.Equal(x, go.transform.position.x, 2);
			Assert.Equal(y, go.transform.position.y, 2);
		}

		[Fact]
		public void OnA1280x800ScreenDesignPositionsScaleAndTheGameUiSitsInTheCorners()
		{
			Screen.width = 1280;
			Screen.height = 800;
			int ui = LayerMask.NameToLayer("UI");
			PixelCamera("UiCamera");
			PixelCamera("markCamera");
			GameObject menu = new GameObject("MainMenuUI");
			GameObject panel = At("panel", menu, 0, 0, 0);
			GameObject play = At("button_play", panel, 480, 320, ui);
			GameObject back = At("button_back", panel, 96, 64, ui);
			GameObject world = At("backdrop", menu, 480, 320, 0);
			menu.AddComponent<ResolutionRateSetRePos>();
			GameObject chapters = new GameObject("SelectChapterUI");
			GameObject locked = At("lock", chapters, 480, 320, ui);
			chapters.AddComponent<ResolutionRateSetRePos>();

			GameObject mission = new GameObject("MissionInfoProcess");
			MissionInfoProcess info = mission.AddComponent<MissionInfoProcess>();
			info.missionStyle = MissionInfoProcess.MISSIONSTYLE.GET_ITEM;
			// With the GET_ITEM style and a goal of 3, the item counter is shown and the key
			// counter stays hidden.
			info.maxItemCnt = 3;
			GameObject pause = At("button_pause", null, 0, 0, ui);
			pause.AddComponent<SetPauseBtnPos>();
			GameObject hud = new GameObject("GameUI");
			hud.active = false;
			SetGameUIPos gameUi = hud.AddComponent<SetGameUIPos>();
			gameUi.item2dObject = At("item2d", hud, 0, 0, ui);
			gameUi.key2dObject = At("key2d", hud, 0, 0, ui);
			hud.active = true;
			Frames(2);

			// x scales by 1280/960 and y by 800/640, so play at (480, 320) moves to (640, 400) and
			// back at (96, 64) moves to (128, 80).
			Assert.Equal(1280f / 960f, GameData.m_WidthRate);
			Near(640, 400, play);
			Near(128, 80, back);
			Near(480, 320, world);
			// The lock stays at its design place even though it is on the UI layer.
			Near(480, 320, locked);
			// The pause button 0.0396 of the width in from the right and 0.0625 of the height down.
			Near(1280 - 1280 * 0.039583333f, 750, pause);
			// 1280 × 0.0396 ≈ 50.67 in from the right, and 800 × 0.0625 = 50 down gives y 750; the
			// component is disabled after placing the button.
			Assert.False(pause.GetComponent<SetPauseBtnPos>().enabled);
			// The item counter from the top-left: icon, count, slash, then the goal of 3.
			Assert.True(gameUi.item2dObject.active);
			Assert.False(gameUi.key2dObject.active);
			Near(40, 750, gameUi.item2dObject);
			GameObject slash = GameObject.Find("_SlashPlan(Clone)");
			// Left to right the counter sits at x 40 (icon), 90 (count), 125 (slash) and 155
			// (goal), all at y 750.
			Near(125, 750, slash);
			GameObject[] numbers = { null, null };
			int n = 0;
			foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
				if (go.name == "NumberTexture(Clone)")
					numbers[n++] = go;
			Near(90, 750, numbers[0]);
			Near(155, 750, numbers[1]);
			// The goal digit's texture is number_03, the maxItemCnt of 3.
			Assert.Equal("number_03", numbers[1].transform.Find("PlaneText6").renderer.material.mainTexture.name);
			NoErrors();
		}
	}
}
