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
			foreach (string name in new string[] { "button_back", "Chapter_pre_button", "Chapter_next_button" })
				UiButton(name, ctrl, 0, -280).active = false;
			GameObject total = new GameObject("TotalChapter");
			GameObject[] parts = { Child(total, "Part01", 600), Child(total, "Part02", 1200) };
			for (int i = 1; i <= 5; i++)
			{
				GameObject part = parts[i <= 3 ? 0 : 1];
				GameObject chapter = Child(part, "Chapter0" + i);
				UiButton("ChapterBackGround", chapter, -300 + 300 * ((i - 1) % 3), part.transform.position.y);
				Child(chapter, "ChapterLock");
				Child(chapter, "category_floor_go");
				Child(chapter, "ChapterComplete");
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
			Assert.True(chapter2.transform.Find("category_floor_go").gameObject.active);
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
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_SELECTCHAPTER, States.CurrentStateIndex);
			TapChapter(cam, 2);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_SELECTSTAGE, States.CurrentStateIndex);
			Assert.Equal(2, GameData.m_CurLevelIndex);
			NoErrors();
		}
	}
}
