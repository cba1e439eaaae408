/*
 * Builds the stage screen of the main menu by hand and checks the stage select state: how it lays
 * out the stage buttons on each page, the stars, medal, numbers and locks it puts on them from the
 * save, and that only an open stage starts loading its mission level.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job12StageSelectTests : GameTest
	{
		static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			return go;
		}

		// Stage 1 cleared with three stars and a gold medal, stage 2 opened by it, stage 3 still shut.
		internal static void SaveProgress()
		{
			ProjectZinData data = new ProjectZinData();
			data.playData.stageInfo[0].star = 3;
			// medalRank 0 is read as gold, as the medal_gold check shows.
			data.playData.stageInfo[0].medalRank = 0;
			data.playData.stageInfo[1].open = 1;
			string xml = SaveLoadHelper.SerializeObject(typeof(ProjectZinData), data);
			SaveLoadHelper.CreateXML("bb18295kvcsa", ref xml);
		}

		// The stage screen of the menu scene: UiCamera over design pixels, pages Level0N under
		// TotalLevel with their stage buttons, and the controls.
		internal static void BuildStageSelect()
		{
			GameObject text = new GameObject("TextDB");
			text.AddComponent<Platform>();
			text.AddComponent<TextDB>();
			GameObject data = new GameObject("GameData");
			data.AddComponent<BagData>();
			data.AddComponent<PlayData>();
			// Centred on 480, 320, the middle of the default 960 by 640 screen.
			UiCamera("UiCamera").transform.position = new Vector3(480, 320, 950);
			GameObject ctrl = new GameObject("ControlLevel");
			Child(ctrl, "stage_pre_button");
			Child(ctrl, "button_back");
			GameObject total = new GameObject("TotalLevel");
			total.transform.position = new Vector3(0, 0, 1001);
			// Each entry is a page name and the stage numbers on it; page 1 skips stage 04.
			foreach (string page in new string[] { "Level01:01,02,03,05", "Level02:13" })
			{
				GameObject level = Child(total, page.Split(':')[0]);
				foreach (string n in page.Split(':')[1].Split(','))
				{
					GameObject stage = Child(level, "Stage" + n);
					UiButton("BackBoard", stage, 0, 0).transform.localPosition = Vector3.zero;
				}
				level.AddComponent<MissionAchieveRank>();
			}
			total.AddComponent<MapSelectSetPosMgr>();
		}

		static Transform Stage(string n)
		{
			return GameObject.Find("Stage" + n).transform;
		}

		[Fact]
		public void TheChaptersPageShowsStarsMedalsAndLocksAndOnlyAnOpenStageLoadsItsMission()
		{
			Engine.RegisterLevel("mission_02", 5, () =>
			{
				GameObject mission = new GameObject("Mission02");
				Child(mission, "SlideMenu");
				UiCamera("markCamera").transform.parent = mission.transform;
			});
			SaveProgress();
			BuildStageSelect();
			MainLoop();
			Frames(1);
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_SELECTSTAGE);
			Frames(60);
			// Four columns 185 apart around x 480, rows 160 apart from y 525; each page starts on its top row.
			Assert.Equal(new Vector3(202.5f, 365, 0), Stage("05").localPosition);
			Assert.Equal(new Vector3(202.5f, 525, 0), Stage("13").localPosition);
			Assert.Equal(0f, GameObject.Find("Level01").transform.position.x, 2);
			// Page 2 lies one 960-pixel screen to the right of page 1.
			Assert.Equal(960f, GameObject.Find("Level02").transform.position.x, 2);
			Assert.NotNull(Stage("01").Find("button_stage_03(Clone)"));
			Assert.NotNull(Stage("01").Find("medal_gold(Clone)"));
			Assert.NotNull(Stage("01").Find("number_01(Clone)"));
			Assert.NotNull(Stage("02").Find("number_02(Clone)"));
			Assert.NotNull(Stage("03").Find("lock(Clone)"));

			Camera cam = GameObject.Find("UiCamera").camera;
			// Stage 3 is shut, so its tap changes nothing; stage 2, opened by the save, starts
			// loading mission_02, which is playing 260 frames later.
			TapObject(cam, Stage("03").Find("BackBoard").gameObject);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_SELECTSTAGE, States.CurrentStateIndex);
			TapObject(cam, Stage("02").Find("BackBoard").gameObject);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_LOADING, States.CurrentStateIndex);
			Assert.Equal("mission_02", GameData.StartMissionName);
			Frames(260);
			Assert.Equal("mission_02", Application.loadedLevelName);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_PLAYING, States.CurrentStateIndex);
			NoErrors();
		}
	}
}
