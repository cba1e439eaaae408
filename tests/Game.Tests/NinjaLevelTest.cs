/*
 * Derived tests call BuildLevel once, then StartGame, then drive play with Walk and place objects
 * with Pickup and Zone. The protected fields keep the objects they assert on. BuildLevel builds
 * the exit and timer first, because StartCamera later takes Timer. It builds the player next,
 * because StartCamera also takes StartPos. Then it adds the controller and intro camera, runs two
 * frames so everything starts, and finally starts OpenFeint.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Tests
{
	// Base of the in-level tests (jobs 26-33): the objects a mission scene holds (data and sound
	// services, the main camera with FollowCharacter, the mark and scroll cameras, the player with
	// CharacterManager and its children, the ground, the exit set with the result UI, the timer,
	// mission caption, intro camera and touch routing). StartGame taps the screen the way a player
	// starts a mission; Walk drags a path from the ninja.
	public abstract class NinjaLevelTest : GameTest
	{
		protected GameObject Player;
		protected Transform StartPos;
		protected Camera MainCam;
		protected AudioSource Effects;
		protected MissionInfoProcess Mission;
		protected LeftTimeManager Timer;
		protected GameObject Exit;
		protected ExText ExitCaption;

		/// <summary>
		/// Only valid after BuildPlayer has added CharacterManager to the player.
		/// </summary>
		protected static CharacterManager Ninja
		{
			get { return CharacterManager.Instance(); }
		}

		protected List<string> Played
		{
			// Reads the names recorded on the effect AudioSource, so it is only usable after
			// BuildLevel has set Effects.
			get { return Effects.played; }
		}

		/// <summary>
		/// NO_CONDITION is the default; only GET_ITEM and GET_KEY also build the item and key
		/// counter UI.
		/// </summary>
		protected void BuildLevel(MissionInfoProcess.MISSIONSTYLE style = MissionInfoProcess.MISSIONSTYLE.NO_CONDITION)
		{
			new GameObject("Platform").AddComponent<Platform>();
			new GameObject("TextDB").AddComponent<TextDB>();
			new GameObject("OpenFeintManager").AddComponent<OpenFeintManager>();
			GameObject data = new GameObject("GameData");
			data.AddComponent<BagData>();
			data.AddComponent<PlayData>();
			data.AddComponent<InAppData>();
			GameObject sound = new GameObject("SoundManager");
			GameObject bgm = Child(sound, "Bgm");
			bgm.AddComponent<AudioSource>();
			bgm.AddComponent<BgmSoundProcess>();
			GameObject effect = Child(sound, "Effect");
			Effects = effect.AddComponent<AudioSource>();
			effect.AddComponent<EffectSoundProcess>();
			sound.AddComponent<SoundManager>().state = SoundManager.FIRSTPLAY.NONE;

			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			MainCam = cam.AddComponent<Camera>();
			cam.AddComponent<FollowCharacter>();
			new GameObject("markCamera").AddComponent<Camera>();
			GameObject scroll = new GameObject("ScrollCamera");
			// The scroll and attack cameras start disabled; ControllerManager receives both below.
			scroll.AddComponent<Camera>().enabled = false;
			ScrollCamera scrollCamera = scroll.AddComponent<ScrollCamera>();
			Camera attackCam = new GameObject("AttackCamera").AddComponent<Camera>();
			attackCam.enabled = false;

			GameObject ground = new GameObject("Map");
			BoxCollider box = ground.AddComponent<BoxCollider>();
			// A 400 by 400 ground box, one unit thick and centred half a unit down, so its top
			// face is at y = 0, just below the start position at y 0.1.
			box.center = new Vector3(0f, -0.5f, 0f);
			box.size = new Vector3(400f, 1f, 400f);
			ground.AddComponent<MapManager>();

			BuildExit(style);
			BuildPlayer();

			ControllerManager controller = new GameObject("ControllerManager").AddComponent<ControllerManager>();
			controller.attackCamera = attackCam;
			controller.scrollCamera = scrollCamera;

			GameObject caption = new GameObject("MissionText");
			caption.AddComponent<MissionText>().text = Text(caption, "Caption");
			GameObject intro = new GameObject("StartCamera");
			intro.AddComponent<Camera>();
			StartCamera startCamera = intro.AddComponent<StartCamera>();
			startCamera.leftTimeManager = Timer;
			startCamera.follwCharacter = cam.GetComponent<FollowCharacter>();
			startCamera.startPosition = StartPos;
			startCamera.enemys = new GameObject("Enemys");
			startCamera.time = 0.5f;
			startCamera.delay = 0.1f;
			new GameObject("UIProcessManager").AddComponent<UIProcessManager>().startCamera = startCamera;
			Frames(2);
			// What the logo's ModuleInit starts.
			OpenFeintManager.Instance().OpenFeintInit();
		}

		void BuildExit(MissionInfoProcess.MISSIONSTYLE style)
		{
			Mission = new GameObject("MissionInfoProcess").AddComponent<MissionInfoProcess>();
			Mission.missionStyle = style;
			if (style == MissionInfoProcess.MISSIONSTYLE.GET_ITEM || style == MissionInfoProcess.MISSIONSTYLE.GET_KEY)
			{
				GameObject counter = new GameObject("GameUI");
				SetGameUIPos ui = counter.AddComponent<SetGameUIPos>();
				ui.item2dObject = Child(counter, "Item2d");
				ui.item2dObject.AddComponent<MeshRenderer>();
				ui.key2dObject = Child(counter, "Key2d");
				ui.key2dObject.AddComponent<MeshRenderer>();
			}
			Timer = new GameObject("LeftTimeManager").AddComponent<LeftTimeManager>();
			Timer.countDown = false;

			GameObject exitSet = new GameObject("Exit_Set");
			Exit = Child(exitSet, "Exit");
			// The exit sits 40 units along z from the start, so Walk(Exit.transform.position)
			// drags the ninja straight onto it.
			Exit.transform.position = new Vector3(0f, 0f, 40f);
			// As a trigger the exit reports the ninja entering without blocking its movement.
			Exit.AddComponent<BoxCollider>().isTrigger = true;
			Exit.AddComponent<ResultCalculateProcess>();
			ExitProcess exitProcess = Exit.AddComponent<ExitProcess>();
			GameObject exitText = Child(exitSet, "ExitText");
			ExitCaption = Text(exitText, "Why");
			exitProcess.exitText = exitText.AddComponent<ExitText>();
			exitProcess.exitText.exText = new ExText[] { ExitCaption };

			GameObject resultUi = new GameObject("ResultUI");
			GameObject info = Child(resultUi, "Showinfo");
			// Builds Star1 to Star3 under Showinfo, each with StarScaleTo.
			for (int i = 1; i <= 3; i++)
				Child(info, "Star" + i).AddComponent<StarScaleTo>();
			Child(resultUi, "new_score");
		}

		void BuildPlayer()
		{
			GameObject start = new GameObject("StartPos");
			start.transform.position = new Vector3(0f, 0.1f, 0f);
			StartPos = start.transform;

			GameObject target = new GameObject("MoveTargetPosition");
			MoveTargetPosition mtp = target.AddComponent<MoveTargetPosition>();
			mtp.moveToTargetObject = Child(target, "Target");
			mtp.showKnifeObject = Child(target, "Knife");
			Child(target, "Trail").AddComponent<TrailRenderer>();

			Player = new GameObject("Player");
			// The player stays inactive while its components are added and wired, and only wakes
			// them once it is activated at the end with every field set.
			Player.active = false;
			Player.layer = 9;
			Player.transform.position = StartPos.position;
			Player.AddComponent<CapsuleCollider>();
			Player.AddComponent<CharacterController>();
			GameObject ninja = Child(Player, "Ninja");
			ninja.AddComponent<Animation>();
			ninja.AddComponent<NinjaAnimation>();
			GameObject body = Child(ninja, "Body");
			body.AddComponent<MeshRenderer>();
			body.AddComponent<ChangePlayerShader>();
			GameObject ring = Child(Player, "SelectedCharacter");
			ring.AddComponent<MeshRenderer>().enabled = false;
			ring.AddComponent<SelectedCharacter>();
			GameObject mark = Child(Player, "ExclamationMark");
			mark.AddComponent<MeshRenderer>();
			mark.AddComponent<ScaleEventForExclamationMark>();
			Child(Player, "Miss").AddComponent<ScaleEventForMiss>();
			CharacterManager manager = Player.AddComponent<CharacterManager>();
			manager.playerStartPos = StartPos;
			manager.moveTargetPositionObject = target;
			manager.steam = Child(Player, "Steam");
			manager.swordLine = Child(Player, "SwordLine").AddComponent<MeshRenderer>();
			Player.active = true;
		}

		protected static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			// A zero local position puts each child exactly at its parent's position.
			go.transform.localPosition = Vector3.zero;
			return go;
		}

		static ExText Text(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Font"));
			return go.AddComponent<ExText>();
		}

		// A trigger box on the given layer at a ground position.
		protected static GameObject Zone(string name, Vector3 pos, Vector3 size, int layer = 0)
		{
			GameObject go = new GameObject(name);
			go.layer = layer;
			go.transform.position = pos;
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = size;
			box.isTrigger = true;
			return go;
		}

		// A pickup as a level holds it: its type, ItemProcess, and the pop shown when it is taken (a
		// coin pop for coins, an item pop for items and keys), apart from it so the pop outlives it.
		protected static GameObject Pickup(ObjectType.OBJECT_TYPE type, Vector3 at, bool withPop = true)
		{
			// Each pickup is a 1 by 2 by 1 trigger box on layer 0 at the given point.
			GameObject go = Zone(type.ToString(), at, new Vector3(1f, 2f, 1f));
			go.AddComponent<ObjectType>().objectType = type;
			go.AddComponent<ItemProcess>();
			GameObject pop = new GameObject(go.name + "Pop");
			pop.transform.position = at;
			pop.AddComponent<MeshRenderer>();
			// Coins always get CoinProcess with a coin pop. Every other type gets keyProcess,
			// which is linked to the item pop only when withPop is true; otherwise the pop object
			// exists but is never linked.
			if (type == ObjectType.OBJECT_TYPE.GOLD_COIN || type == ObjectType.OBJECT_TYPE.SILVER_COIN || type == ObjectType.OBJECT_TYPE.BRONZE_COIN)
				go.AddComponent<CoinProcess>().scaleEventForCoin = pop.AddComponent<ScaleEventForCoin>();
			else if (withPop)
				go.AddComponent<keyProcess>().scaleEventForItem = pop.AddComponent<ScaleEventForItem>();
			else
				go.AddComponent<keyProcess>();
			return go;
		}

		// The first tap starts the mission: the intro camera flies to the ninja, then play begins.
		protected void StartGame()
		{
			Tap(new Vector3(480f, 320f, 0f));
			// Steps until WaitGameStart turns false, capped at 300 steps, then runs two more
			// frames so play has begun before the test moves the ninja.
			for (int i = 0; i < 300 && Ninja.WaitGameStart(); i++)
				Engine.Step();
			Frames(2);
		}

		// Drags from the ninja to a ground point over a few frames, as a finger draws a path.
		protected void Walk(Vector3 to)
		{
			Vector3 from = Player.transform.position;
			// The press starts on the ninja's own screen point. It then moves in eight equal steps
			// of i/8 (0.125, 0.25 and so on to 1), so the last step lands exactly on the target
			// before the release.
			Input.mousePosition = MainCam.WorldToScreenPoint(from);
			Input.SetMouseButton(0, true);
			Engine.Step();
			for (int i = 1; i <= 8; i++)
			{
				Input.mousePosition = MainCam.WorldToScreenPoint(Vector3.Lerp(from, to, i / 8f));
				Engine.Step();
			}
			Input.SetMouseButton(0, false);
			Engine.Step();
		}
	}
}
