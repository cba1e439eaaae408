using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job07MainMenuTests : GameTest
	{
		// What the logo scene leaves behind, kept by TextDB across loads: Platform, TextDB and the
		// saves; the text is loaded as LogoFadeInOut asks (TextDBInit). MainLoop runs Main.
		internal static void StartServices(ANDROID_MARKET market)
		{
			GameObject services = new GameObject("TextDB");
			services.AddComponent<Platform>().androidMarket = market;
			services.AddComponent<TextDB>();
			services.AddComponent<NtData>();
			services.AddComponent<PlayData>();
			services.AddComponent<BagData>();
			services.AddComponent<InAppData>();
			MainLoop();
			Frames(1);
			TextDB.Instance().TextDBInit();
			Frames(1);
		}

		static GameObject Node(string name, GameObject parent, float x, float y)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.parent = parent.transform;
			go.transform.position = new Vector3(x, y, 100);
			return go;
		}

		// A number plane group as ShowNumberTexture fills it.
		static void Number(string name, GameObject parent)
		{
			GameObject number = Node(name, parent, 3000, 0);
			for (int i = 1; i <= 6; i++)
				Node("PlaneText" + i, number, 3000, 0).AddComponent<MeshRenderer>();
		}

		// The MainMenu level: its UI camera and buttons (below the screen until the intro tween),
		// the option sub-buttons and back button (hidden), the credits panel, the stage icons, the
		// chapter-select pieces, the hero on show and the alert listener.
		internal static Camera BuildMenuScene()
		{
			Camera ui = UiCamera("UiCamera");
			Camera main = new GameObject("Main Camera").AddComponent<Camera>();
			main.tag = "MainCamera";
			main.transform.position = new Vector3(0, 0, -10);
			GameObject menu = new GameObject("MainMenuUI");
			Node("title", menu, 0, -400).AddComponent<MeshRenderer>();
			UiButton("button_play", menu, 300, -400);
			UiButton("button_info", menu, 150, -400);
			UiButton("button_MoreGame", menu, 0, -400);
			UiButton("button_option", menu, -300, -400);
			GameObject option = Node("OptionButton", menu, 0, 0);
			UiButton("button_option_speaker", option, -300, -50);
			UiButton("button_option_reset", option, -300, -150);
			UiButton("button_back", option, -400, 250);
			foreach (Transform t in option.transform)
				t.gameObject.SetActiveRecursively(false);
			GameObject info = Node("DevelopInfo", null, 0, -505);
			Node("credits", info, 0, -505).AddComponent<MeshRenderer>();
			info.transform.Find("credits").gameObject.active = false;

			GameObject level = Node("Level01", Node("TotalLevel", null, 5000, 0), 5000, 0);
			for (int i = 1; i <= 2; i++)
				Node("Stage" + i, level, 5000, 100 * i);
			level.AddComponent<MissionAchieveRank>();
			GameObject control = Node("ControlChapter", null, 3000, 0);
			UiButton("button_back", control, -400, 260).active = false;
			Node("Chapter_pre_button", control, 3000, 0);
			Node("Chapter_next_button", control, 3000, 0);
			GameObject chapters = Node("TotalChapter", null, 3000, 0);
			for (int i = 1; i <= 5; i++)
			{
				GameObject chapter = Node("Chapter0" + i, chapters, 3000, 0);
				foreach (string part in new[] { "ChapterLock", "category_floor_go", "ChapterComplete" })
					Node(part, chapter, 3000, 0);
				Number("Chapter" + i + "StarNum", null);
			}

			MainMenuProcess process = Node("_MainMenuProcess", null, 0, 0).AddComponent<MainMenuProcess>();
			process.mainCam = main;
			GameObject hero = new GameObject("Player");
			hero.active = false;
			string[] names = { "NinjaZin", "DogNinja", "SnakeNinja" };
			PlayerChangeMainMenu change = hero.AddComponent<PlayerChangeMainMenu>();
			change.players = new GameObject[names.Length];
			change.speeds = new float[] { 1.1f, 1.2f, 1.3f };
			for (int i = 0; i < names.Length; i++)
			{
				change.players[i] = Node(names[i], hero, 0, 0);
				change.players[i].AddComponent<Animation>().AddClip(new AnimationClip(), "Walk0");
				change.players[i].AddComponent<NinjaAnimation>();
			}
			hero.AddComponent<MoveForPlayer>().blackBar = new GameObject("BlackBar");
			hero.transform.position = Vector3.zero;
			hero.active = true;
			new GameObject("EtceteraEventListener_iOS").AddComponent<EtceteraEventListener_iOS>();
			return ui;
		}

		// Services, then the MainMenu level, then the main menu state.
		internal static Camera EnterMenu(ANDROID_MARKET market)
		{
			StartServices(market);
			Camera ui = BuildMenuScene();
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU);
			Frames(2);
			return ui;
		}

		internal static void TapUi(Camera cam, string name)
		{
			TapObject(cam, GameObject.Find(name));
		}

		static float Y(string name)
		{
			return GameObject.Find(name).transform.position.y;
		}

		[Fact]
		public void MenuTweensInShowsTheHeroAndItsButtonsLeadOn()
		{
			Camera ui = EnterMenu(ANDROID_MARKET.GOOGLE_GLOBAL);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU, States.CurrentStateIndex);
			Assert.True(Y("button_play") < -300f);
			Frames(110);
			Assert.Equal(499f, Y("title"), 1);
			foreach (string b in new[] { "button_play", "button_info", "button_MoreGame", "button_option" })
				Assert.Equal(87.33f, Y(b), 1);

			// The saved hero (Zin) walks to and fro at its walk speed; the others stay hidden.
			GameObject hero = GameObject.Find("Player");
			Assert.True(GameObject.Find("NinjaZin").active);
			Assert.False(hero.transform.Find("DogNinja").gameObject.active);
			Assert.Equal(1.1f, GameObject.Find("NinjaZin").animation["Walk0"].speed);
			float x = hero.transform.position.x;
			Assert.True(x > 0f && x <= 0.3f, "hero at " + x);

			TapUi(ui, "button_option");
			Assert.True(GameObject.Find("button_option_speaker").active);
			Assert.True(GameObject.Find("button_option_reset").active);

			TapUi(ui, "button_MoreGame");
			Assert.Equal("http://m.games-portal.example?lang=eng&game=5", Application.lastOpenedURL);

			TapUi(ui, "button_info");
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_INFO, States.CurrentStateIndex);
			TapUi(ui, "button_back");
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU, States.CurrentStateIndex);
			// Leaving closed the options; the next Options tap opens them again.
			Assert.False(GameObject.Find("button_option_reset"));
			TapUi(ui, "button_option");
			Assert.True(GameObject.Find("button_option_reset"));

			// Play asks Google to restore purchases, sends the hero off and opens chapter select.
			int restores = IABAndroid.restoreRequests;
			TapUi(ui, "button_play");
			Assert.Equal(restores + 1, IABAndroid.restoreRequests);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_SELECTCHAPTER, States.CurrentStateIndex);
			Assert.False(GameObject.Find("BlackBar"));
			Frames(150);
			Assert.Equal(7f, hero.transform.position.x, 2);

			// Back from chapter select the hero slides in again, as the one equipped meanwhile.
			new GameObject("OpenFeintManager").AddComponent<OpenFeintManager>();
			Frames(1);
			OpenFeintManager.Instance().OpenFeintInit();
			InAppData.Instance().OpenDogCharacter(true);
			InAppData.Instance().ChooseDogCharacter();
			TapUi(ui, "button_back");
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU, States.CurrentStateIndex);
			Frames(150);
			Assert.Equal(0f, hero.transform.position.x, 2);
			Assert.True(hero.transform.Find("DogNinja").gameObject.active);
			Assert.False(GameObject.Find("NinjaZin"));
			NoErrors();
		}

		static T Saved<T>(string file)
		{
			return (T)SaveLoadHelper.DeserializeObject(typeof(T), SaveLoadHelper.LoadXML(file));
		}

		static void Save<T>(string file, T data)
		{
			string xml = SaveLoadHelper.SerializeObject(typeof(T), data);
			SaveLoadHelper.CreateXML(file, ref xml);
		}

		static bool HasChild(string parent, string child)
		{
			return GameObject.Find(parent).transform.Find(child) != null;
		}

		// Reset sits under Options and asks first; Cancel keeps the progress, Reset erases the saved
		// file and the stage icons. A tap beside every button, or on the hidden reset spot, does nothing.
		[Fact]
		public void ResetAsksFirstAndItsYesErasesTheSavedProgress()
		{
			ProjectZinData progress = new ProjectZinData();
			progress.playData.stageInfo[0].star = 3;
			progress.playData.stageInfo[0].highScore = 500;
			progress.playData.stageInfo[1].open = 1;
			Save("bb18295kvcsa", progress);
			Camera ui = EnterMenu(ANDROID_MARKET.BASE);
			Frames(110);
			Assert.True(HasChild("Stage2", "number_02(Clone)"));

			Tap(ui.WorldToScreenPoint(new Vector3(400, -250, 100)));
			Tap(ui.WorldToScreenPoint(new Vector3(-300, -150, 100)));
			Frames(20);
			Assert.Equal(0, EtceteraAndroid.alertsShown);
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_MAINMENU, States.CurrentStateIndex);

			TapUi(ui, "button_option");
			TapUi(ui, "button_option_reset");
			Assert.Equal("Reset progress", EtceteraAndroid.alertTitle);
			Assert.Equal("Erase all progress?", EtceteraAndroid.alertMessage);
			Assert.Equal(new[] { "Reset", "Cancel" }, EtceteraAndroid.alertButtons);
			Assert.True(EtceteraAndroidManager.ClickAlertButton("Cancel"));
			Assert.Equal(3, Saved<ProjectZinData>("bb18295kvcsa").playData.stageInfo[0].star);

			TapUi(ui, "button_option_reset");
			Assert.True(EtceteraAndroidManager.ClickAlertButton("Reset"));
			Frames(1);
			ProjectZinData after = Saved<ProjectZinData>("bb18295kvcsa");
			Assert.Equal(0, after.playData.stageInfo[0].star);
			Assert.Equal(0, after.playData.stageInfo[0].highScore);
			Assert.Equal(0, after.playData.stageInfo[1].open);
			Assert.Equal(1, after.playData.stageInfo[12].open);
			Assert.Equal("Progress reset.", EtceteraAndroid.alertMessage);
			Assert.True(HasChild("Stage2", "lock(Clone)"));
			Assert.False(HasChild("Stage2", "number_02(Clone)"));
			NoErrors();
		}

		// Every fifth visit asks for a review; Rate now opens the T store page and gives the reward
		// once. Play on the T store asks for no purchase restore.
		[Fact]
		public void TheFifthVisitAsksForAReviewAndPlayOnTStoreRestoresNothing()
		{
			ProjectZinBagData bag = new ProjectZinBagData();
			bag.curBagData.askForReviewCheckCnt = 4;
			Save("bb1829ayvcso", bag);
			Camera ui = EnterMenu(ANDROID_MARKET.TSTORE);
			Assert.Equal(TextDB.Instance().GetString(407), EtceteraAndroid.alertTitle);
			Assert.Equal("게임 평가", EtceteraAndroid.alertTitle);
			Assert.True(EtceteraAndroidManager.ClickAlertButton(TextDB.Instance().GetString(412)));
			Assert.Equal("http://m.tstore.co.kr/userpoc/mp.jsp?pid=0000273789", Application.lastOpenedURL);
			ProjectZinBagData saved = Saved<ProjectZinBagData>("bb1829ayvcso");
			Assert.Equal(-1, saved.curBagData.askForReviewCheckCnt);
			Assert.Equal(2, saved.curBagData.extraShuriken);

			Frames(110);
			int restores = IABAndroid.restoreRequests;
			TapUi(ui, "button_play");
			Assert.Equal(GameStateHandler.GAMESTATE.GAME_STATE_SELECTCHAPTER, States.CurrentStateIndex);
			Assert.Equal(restores, IABAndroid.restoreRequests);
			NoErrors();
		}
	}
}
