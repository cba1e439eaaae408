/*
 * Builds the chapter screen of the main menu by hand and checks the chapter select state against
 * it: which chapters the saved stars unlock, the star counters, the numbers and locks, taps on
 * locked and open chapters, and paging between the two parts by arrow and by drag with the page
 * dots following.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job11ChapterSelectTests : GameTest
	{
		// A save where the first `stages` stages have three stars each.
		void SaveStars(int stages)
		{
			ProjectZinData data = new ProjectZinData();
			for (int i = 0; i < stages; i++)
				data.playData.stageInfo[i].star = 3;
			// Ten stages give the 30 stars the first test's name counts. The data goes as XML to
			// the same save file name that Job12's SaveProgress writes.
			string xml = SaveLoadHelper.SerializeObject(typeof(ProjectZinData), data);
			SaveLoadHelper.CreateXML("bb18295kvcsa", ref xml);
		}

		static GameObject Child(GameObject parent, string name, float y = 0)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(0, y, 0);
			return go;
		}

		// The chapter screen of the menu scene: two parts of chapters under TotalChapter, the
		// controls, the star counters, and the services the state reads.
		internal static Camera BuildChapterSelect()
		{
			new GameObject("Platform").AddComponent<Platform>();
			GameObject data = new GameObject("GameData");
			data.AddComponent<BagData>();
			data.AddComponent<PlayData>();
			new GameObject("_MainMenuProcess").AddComponent<MainMenuProcess>();
			Camera cam = UiCamera("UiCamera");
			GameObject ctrl = new GameObject("ControlChapter");
			UiButton("button_back", ctrl, -400, 260).active = false;
			UiButton("Chapter_pre_button", ctrl, 400, -260).active = false;
			UiButton("Chapter_next_button", ctrl, 400, 260).active = false;
			GameObject total = new GameObject("TotalChapter");
			// Part01 sits at y 600 and Part02 at y 1200 under TotalChapter; the state pages by
			// moving TotalChapter, so y -600 brings part 1 to 0 and -1200 brings part 2.
			GameObject[] parts = { Child(total, "Part01", 600), Child(total, "Part02", 1200) };
			for (int i = 1; i <= 5; i++)
			{
				// Chapters 1 to 3 go in part 1, and 4 and 5 in part 2; (i - 1) % 3 puts them in
				// columns x -300, 0 and 300, so chapter 4 is back at -300.
				GameObject part = parts[i <= 3 ? 0 : 1];
				GameObject chapter = Child(part, "Chapter0" + i);
				UiButton("ChapterBackGround", chapter, -300 + 300 * ((i - 1) % 3), part.transform.position.y);
				Child(chapter, "ChapterLock");
				Child(chapter, "category_floor_go");
				Child(chapter, "ChapterComplete");
				// Each chapter's star counter is a copy of the NumberTexture resource, found later
				// by the name ChapterNStarNum.
				GameObject count = (GameObject)Object.Instantiate(Resources.Load("UI/Number/NumberTexture"));
				count.name = "Chapter" + i + "StarNum";
			}
			parts[0].AddComponent<ShowChapterNumber>();
			parts[1].AddComponent<ShowChapterNumber>();
			GameObject level = new GameObject("TotalLevel");
			Child(level, "Level01");
			new GameObject("ControlLevel");
			return cam;
		}

		static string Texture(GameObject numbers, string plane)
		{
			return numbers.transform.Find(plane).renderer.material.mainTexture.name;
		}

		static void TapChapter(Camera cam, int chapter)
		{
			TapObject(cam, GameObject.Find("Chapter0" + chapter).transform.Find("ChapterBackGround").gameObject);
		}

		[Fact]
		public void ThirtyStarsOpenChapterTwoButNotThreeWhichRefusesATap()
		{
			SaveStars(10);
			Camera cam = BuildChapterSelect();
			MainLoop();
			Frames(1);
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_SELECTCHAPTER);
			Frames(60);

			GameObject chapter2 = GameObject.Find("Chapter02"), chapter3 = GameObject.Find("Chapter03");
			Assert.False(chapter2.transform.Find("ChapterLock").gameObject.active);
			Assert.True(chapter3.transform.Find("ChapterLock").gameObject.active);
			Assert.False(chapter3.transform.Find("category_floor_go").gameObject.active);
			// Chapter 1's counter shows 30 on its last two planes.
			GameObject count = GameObject.Find("Chapter1StarNum");
			Assert.False(count.transform.Find("PlaneText4").gameObject.active);
			Assert.Equal("number_03", Texture(count, "PlaneText5"));
			Assert.Equal("number_00", Texture(count, "PlaneText6"));
			// Chapters 1 to 3 carry their number, 4 and 5 a lock.
			Assert.NotNull(chapter3.transform.Find("number_03(Clone)"));
			Assert.NotNull(GameObject.Find("Chapter05").transform.Find("lock(Clone)"));

			TapChapter(cam, 3);
			// Chapter 3 is locked, so its tap leaves the state where it was; chapter 2 opens the
			// stage select with m_CurLevelIndex 2.
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_SELECTCHAPTER, States.CurrentStateIndex);
			TapChapter(cam, 2);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_SELECTSTAGE, States.CurrentStateIndex);
			Assert.Equal(2, GameData.m_CurLevelIndex);
			NoErrors();
		}
			/// <summary>
			/// Reads the page dots: the NumberTexture copy at x 859 and the textures on its planes
			/// 5 and 6, as in point_white point_gray for part 1. If several copies sit there, the
			/// last one found wins.
			/// </summary>
			static string Dots()
		{
			string s = "";
			foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
				if (go.name == "NumberTexture(Clone)" && go.transform.position.x == 859)
					s = go.transform.Find("PlaneText5").renderer.material.mainTexture.name + " " + go.transform.Find("PlaneText6").renderer.material.mainTexture.name;
			return s;
		}

		[Fact]
		public void TheArrowAndADragMoveBetweenThePartsWithTheArrowsAndPageDotsFollowing()
		{
			Camera cam = BuildChapterSelect();
			MainLoop();
			Frames(1);
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_SELECTCHAPTER);
			Frames(60);
			Transform ctrl = GameObject.Find("ControlChapter").transform;
			GameObject pre = ctrl.Find("Chapter_pre_button").gameObject, next = ctrl.Find("Chapter_next_button").gameObject;
			GameObject total = GameObject.Find("TotalChapter");
			Assert.True(pre.active);
			Assert.False(next.active);
			Assert.Equal("point_white point_gray", Dots());

			TapObject(cam, pre);
			Frames(60);
			// TotalChapter at -1200 brings Part02 (local y 1200) to 0.
			Assert.Equal(-1200f, total.transform.position.y, 2);
			Assert.Equal(2, GameData.m_ChapterLevelIndex);
			Assert.False(pre.active);
			Assert.True(next.active);
			Assert.Equal("point_gray point_white", Dots());

			// A drag 400 pixels up carries part 1 nearest the middle, and the release snaps to it.
			Input.mousePosition = new Vector3(480, 100);
			Input.SetMouseButton(0, true);
			Frames(1);
			foreach (float y in new float[] { 120, 520 })
			{
				Input.mousePosition = new Vector3(480, y);
				Frames(1);
			}
			// The mouse moved 420 up in all and TotalChapter moved 480, from -1200 to -720; Part01
			// then sits at -120 and Part02 at 480, so part 1 is nearer 0 and the release snaps to
			// -600.
			Assert.Equal(-720f, total.transform.position.y, 2);
			Input.SetMouseButton(0, false);
			Frames(60);
			Assert.Equal(-600f, total.transform.position.y, 2);
			Assert.Equal(1, GameData.m_ChapterLevelIndex);
			Assert.Equal("point_white point_gray", Dots());
			NoErrors();
		}
	}
}
