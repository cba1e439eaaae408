/*
 * Drives a mission level through its pause menu. BuildServices and BuildMission build what the
 * first scene and a stage scene hold. The tests register these builders with Engine.RegisterLevel
 * under level names and numbers, so a level load rebuilds them, and MainLoop supplies the state
 * machine. A test enters the playing state, taps once to start the stage, then works the slide
 * menu through Press. It checks time scale, the timer, coins, the loaded level name and the state
 * each button leads to.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job14InGameFlowTests : GameTest
	{
		/// <summary>
		/// The position is set after parenting and through Transform.position, so x, y and z are
		/// world coordinates even under a moved parent.
		/// </summary>
		internal static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.transform.position = new Vector3(x, y, z);
			return go;
		}

		// The services that outlive a level: TextDB with Platform, and OpenFeint as the logo starts it.
		internal static void BuildServices()
		{
			GameObject text = new GameObject("TextDB");
			text.AddComponent<Platform>().androidMarket = ANDROID_MARKET.BASE;
			text.AddComponent<TextDB>();
			GameObject feint = new GameObject("OpenFeint");
			feint.AddComponent<OpenFeint>();
			feint.AddComponent<OpenFeintManager>();
			// A frame passes first so the newly added components have started before OpenFeintInit
			// is called.
			Frames(1);
			OpenFeintManager.Instance().OpenFeintInit();
		}

		// A mission level as the stage scenes hold it: the ninja and its helpers far from the UI,
		// the game and UI cameras, the intro camera over the exit, the caption, timer, touch
		// routing, and the pause slide menu (hidden at y 900) with the pause button.
		internal static GameObject BuildMission(int stage)
		{
			// Stages below 10 get a leading zero, so stage 2 gives Mission02 and stage 12 gives
			// Mission12; the intro test finds its enemies under Mission01.
			GameObject root = new GameObject((stage < 10 ? "Mission0" : "Mission") + stage);
			GameObject data = Child(root, "GameData");
			data.AddComponent<BagData>();
			data.AddComponent<PlayData>();
			data.AddComponent<MissionInfoProcess>();
			GameObject main = Child(root, "Main Camera");
			main.tag = "MainCamera";
			main.AddComponent<Camera>();
			FollowCharacter follow = main.AddComponent<FollowCharacter>();
			// The exit at (1100, 0, 1200) is what the intro camera hovers over before the first
			// tap, at (1100, 30, 1180).
			Child(root, "Exit", 1100, 0, 1200);
			Child(root, "Exit_Set");
			GameObject start = Child(root, "StartPosition", 1000, 0, 1000);
			GameObject map = Child(root, "Map", 1000, -0.5f, 1000);
			map.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);
			map.AddComponent<MapManager>();
			GameObject enemys = Child(root, "Enemys");
			Child(enemys, "Guard", 1050, 0, 1100);

			GameObject target = Child(root, "MoveTarget");
			MoveTargetPosition move = target.AddComponent<MoveTargetPosition>();
			move.moveToTargetObject = Child(target, "Marker");
			move.showKnifeObject = Child(target, "Knife");
			Child(target, "Trail").AddComponent<TrailRenderer>();
			GameObject ninja = Child(root, "Player", 1000, 0, 1000);
			// The ninja stays inactive until its children and the manager's fields are filled, so
			// its components are switched on with every reference already in place.
			ninja.active = false;
			ninja.AddComponent<CapsuleCollider>();
			ninja.AddComponent<CharacterController>();
			CharacterManager manager = ninja.AddComponent<CharacterManager>();
			Child(ninja, "ninja").AddComponent<Animation>();
			ninja.transform.Find("ninja").gameObject.AddComponent<NinjaAnimation>();
			GameObject selected = Child(ninja, "Selected");
			selected.AddComponent<MeshRenderer>().enabled = false;
			selected.AddComponent<SelectedCharacter>();
			manager.moveTargetPositionObject = target;
			manager.steam = Child(ninja, "Steam");
			ninja.active = true;

			GameObject mark = UiCamera("markCamera").gameObject;
			mark.transform.parent = root.transform;
			GameObject scroll = Child(root, "ScrollCamera");
			scroll.AddComponent<Camera>().enabled = false;
			scroll.AddComponent<ScrollCamera>();
			GameObject attack = Child(root, "AttackCamera");
			attack.AddComponent<Camera>().enabled = false;

			GameObject intro = Child(root, "StartCamera");
			// Same inactive-then-active order as the ninja: the intro camera's follow camera,
			// start point, enemy group and timer are all set before it is switched on.
			intro.active = false;
			intro.AddComponent<Camera>();
			StartCamera startCamera = intro.AddComponent<StartCamera>();
			startCamera.follwCharacter = follow;
			startCamera.startPosition = start.transform;
			startCamera.enemys = enemys;
			// The timer lives on its own LeftTime child; the tests reach it through
			// FindObjectOfType rather than through this reference.
			startCamera.leftTimeManager = Child(root, "LeftTime").AddComponent<LeftTimeManager>();
			intro.active = true;
			GameObject caption = Child(root, "MissionText");
			caption.active = false;
			GameObject text = Child(caption, "Text");
			text.AddComponent<MeshFilter>();
			text.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
			caption.AddComponent<MissionText>().text = text.AddComponent<ExText>();
			caption.active = true;

			GameObject control = Child(root, "ControllerManager");
			control.active = false;
			ControllerManager controller = control.AddComponent<ControllerManager>();
			controller.attackCamera = attack.camera;
			controller.scrollCamera = scroll.GetComponent<ScrollCamera>();
			control.active = true;
			GameObject ui = Child(root, "UIProcessManager");
			ui.active = false;
			ui.AddComponent<UIProcessManager>().startCamera = startCamera;
			ui.active = true;

			// The slide menu and its buttons start at y 900, off the screen; pausing brings the
			// menu to y 0 and play sends it back to 900.
			GameObject slide = Child(root, "SlideMenu", 0, 900, 0);
			string[] buttons = { "button_replay", "button_next", "button_stage_list", "button_Shop", "button_play" };
			for (int i = 0; i < buttons.Length; i++)
				UiButton(buttons[i], slide, -400 + 200 * i, 900);
			// The pause button hangs from the mission root, not the slide menu, so it stays where
			// it is while the menu moves.
			UiButton("button_pause", root, 430, 270);
			return root;
		}

		// The first tap anywhere starts the stage; the intro camera then flies its two legs.
		internal static void StartStage()
		{
			Tap(new Vector3(480, 320));
			// The 400 frames cover the whole intro flight, which the intro test sees end within
			// 360 frames of the tap.
			Frames(400);
		}

		static void Press(string button)
		{
			// Both objects are looked up by name on every press, so after a level reload the press
			// reaches the newly built camera and button.
			TapObject(GameObject.Find("markCamera").camera, GameObject.Find(button));
		}

		[Fact]
		public void PauseFreezesThePlayReplayBanksCoinsAndReloadsNextLoadsTheFollowingMissionAndShopLeavesForTheMenu()
		{
			BuildServices();
			GameData.CurrentStage = 2;
			// Replay, next and shop each load a level by name, so every level they can reach is
			// registered with a builder that rebuilds its scene.
			Engine.RegisterLevel("mission_02", 12, () => BuildMission(2));
			Engine.RegisterLevel("mission_03", 13, () => BuildMission(3));
			Engine.RegisterLevel("Main", 1, () => MainLoop());
			GameObject mission = BuildMission(2);
			MainLoop();
			Frames(1);
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_PLAYING);
			Frames(1);
			// One playing frame is enough for the slide menu to gain a number_02 clone, the number
			// of the current stage.
			Assert.NotNull(GameObject.Find("SlideMenu").transform.Find("number_02(Clone)"));
			StartStage();
			// WaitGameStart turning false shows the intro has handed over and play is live.
			Assert.False(CharacterManager.Instance().WaitGameStart());

			Press("button_pause");
			Frames(30);
			Assert.Equal(0f, GameObject.Find("SlideMenu").transform.position.y, 2);
			Assert.Equal(0f, Time.timeScale);
			LeftTimeManager timer = (LeftTimeManager)Object.FindObjectOfType(typeof(LeftTimeManager));
			float left = timer.GetLeftTime();
			Frames(20);
			// The timer reading does not change over 20 frames at time scale 0, so pausing stops
			// the countdown.
			Assert.Equal(left, timer.GetLeftTime());
			Press("button_play");
			Frames(40);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(900f, GameObject.Find("SlideMenu").transform.position.y, 2);

			MissionInfoProcess.Instance().CollectStuffProcess(ObjectType.OBJECT_TYPE.GOLD_COIN);
			Press("button_pause");
			Frames(30);
			Press("button_replay");
			Frames(40);
			// One gold coin was collected before the replay, and the bag reads 5 afterwards, so
			// the replay keeps what was collected before reloading.
			Assert.Equal(5, BagData.Instance().GetMyCoin());
			// A destroyed Unity object converts to false, so this shows the reload destroyed the
			// old mission root.
			Assert.False(mission);
			Assert.Equal("mission_02", Application.loadedLevelName);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_PLAYING, States.CurrentStateIndex);

			Press("button_pause");
			Frames(30);
			Press("button_next");
			Frames(50);
			Assert.Equal(3, GameData.CurrentStage);
			Assert.Equal("mission_03", Application.loadedLevelName);

			Press("button_pause");
			Frames(30);
			// The shop is reached through a fresh Main, which loads the menu first.
			GameObject loop = GameObject.Find("MainLoop");
			Press("button_Shop");
			Assert.False(loop);
			Assert.NotNull(GameObject.Find("MainLoop"));
			// The shop press leaves the game loading towards the main menu, with the shop recorded
			// as the in-game destination and the stage-select flag set.
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_LOADING, States.CurrentStateIndex);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU, GameData.m_LoadingNextState);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_CHANGESHOP, States.m_FromInGameGoState);
			Assert.True(GameData.m_GoStageSelect);
			NoErrors();
		}

		// Starts play on a stage and presses "next" in the pause menu.
		void NextFrom(int stage)
		{
			// Only Main is registered here, and each calling test registers the one scene it
			// expects next to reach.
			BuildServices();
			GameData.CurrentStage = stage;
			Engine.RegisterLevel("Main", 1, () => MainLoop());
			BuildMission(stage);
			MainLoop();
			Frames(1);
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_PLAYING);
			Frames(1);
			Press("button_pause");
			Frames(30);
			Press("button_next");
		}

		[Fact]
		public void AtAChaptersEndWithTooFewStarsNextGoesThroughAFreshMainAndTheMenuToChapterSelect()
		{
			Engine.RegisterLevel("MainMenu", 2, () =>
			{
				Job11ChapterSelectTests.BuildChapterSelect();
				GameObject menu = new GameObject("MainMenuUI");
				Child(menu, "OptionButton");
			});
			// No stars are earned anywhere in this test, and from stage 12 next ends in the
			// chapter-select state in MainMenu with the stage-select flag cleared.
			NextFrom(12);
			Frames(100);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_SELECTCHAPTER, States.CurrentStateIndex);
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.False(GameData.m_GoStageSelect);
			NoErrors();
		}

		[Fact]
		public void NextAfterTheLastStageGoesThroughAFreshMainToTheEnding()
		{
			Engine.RegisterLevel("ending", 3, () =>
			{
				GameObject scene = new GameObject("EndingScene");
				Child(scene, "ending");
				UiCamera("markCamera").transform.parent = scene.transform;
			});
			// Next from stage 60 leaves CurrentStage at 60 and reaches the ending state and the
			// ending scene.
			NextFrom(60);
			Frames(20);
			Assert.Equal(60, GameData.CurrentStage);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_ENDING, States.CurrentStateIndex);
			Assert.Equal("ending", Application.loadedLevelName);
			NoErrors();
		}
	}
}
