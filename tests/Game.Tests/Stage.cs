using System;
using System.Reflection;
using UnityEngine;

namespace Game.Tests
{
	// A play level as a scene would hold it, for the in-game jobs: the services a level finds
	// (sound, save data and bag, OpenFeint, platform), the main camera with FollowCharacter and its
	// AttackCamera child, the scroll and mark cameras, the ground with MapManager, the player
	// (CharacterManager, its marks, the three heroes under PlayerChange, the attack zone), the
	// touch routing (ControllerManager, UIProcessManager), the stage intro (StartCamera,
	// MissionText, LeftTimeManager) and the level fade. Build, then add obstacles and enemies,
	// then Begin: the start tap and the intro flight hand over to CharacterManager.GameStart.
	public static class Stage
	{
		public static GameObject Player, MainCamera, Enemies, Exclamation, Miss, Marker, Knife, Selected;
		public static CharacterManager Ninja;
		public static FollowCharacter Follow;
		public static AttackCamera AttackCam;
		public static ScrollCamera Scroll;
		public static MoveTargetPosition Target;
		public static Transform StartPos;
		public static AudioSource Sfx;
		public static GameObject[] Heroes;

		public static readonly Vector3 Start = new Vector3(0f, 0.1f, 0f);

		// beforeLevel runs once the services have started, as the menus before a level would.
		public static void Build(Action beforeLevel = null)
		{
			GameObject services = Make("Services", null);
			services.AddComponent<Platform>();
			services.AddComponent<BagData>();
			services.AddComponent<InAppData>();
			services.AddComponent<PlayData>();
			services.AddComponent<OpenFeintManager>();
			GameObject sound = Make("SoundManager", null);
			Make("bgm", sound.transform, typeof(AudioSource), typeof(BgmSoundProcess));
			Sfx = Make("sfx", sound.transform, typeof(AudioSource), typeof(EffectSoundProcess)).audio;
			sound.AddComponent<SoundManager>();
			Engine.Step();
			OpenFeintManager.Instance().OpenFeintInit();
			if (beforeLevel != null)
				beforeLevel();

			Make("Exit_Set", null);
			Transform exit = Make("Exit", null).transform;
			exit.position = new Vector3(0f, 0f, 40f);
			StartPos = Make("StartPosition", null).transform;
			StartPos.position = Start;
			Make("markCamera", null, typeof(Camera));
			Make("VertexDBForFieldOfView", null, typeof(VertexDBForFieldOfView));
			GameObject map = Make("Map", null, typeof(BoxCollider), typeof(MapManager));
			map.transform.position = new Vector3(0f, -0.5f, 0f);
			map.GetComponent<BoxCollider>().size = new Vector3(400f, 1f, 400f);

			MainCamera = Make("Main Camera", null, typeof(Camera), typeof(FollowCharacter));
			MainCamera.tag = "MainCamera";
			Follow = MainCamera.GetComponent<FollowCharacter>();
			GameObject attack = Make("AttackCamera", MainCamera.transform, typeof(Camera), typeof(AttackCamera));
			AttackCam = attack.GetComponent<AttackCamera>();
			AttackCam.wall = Make("Wall", null, typeof(BoxCollider), typeof(MeshRenderer));
			AttackCam.wall.transform.position = new Vector3(0f, 0f, 200f);
			GameObject scroll = Make("ScrollCamera", null, typeof(Camera), typeof(ScrollCamera));
			scroll.camera.enabled = false;
			Scroll = scroll.GetComponent<ScrollCamera>();

			GameObject move = Make("MoveTargetPosition", null, typeof(MoveTargetPosition));
			Target = move.GetComponent<MoveTargetPosition>();
			Target.moveToTargetObject = Marker = Make("TargetMark", null, typeof(MeshRenderer));
			Target.showKnifeObject = Knife = Make("Knife", null, typeof(MeshRenderer));
			Make("Trail", move.transform, typeof(TrailRenderer));

			BuildPlayer();

			Enemies = Make("Enemys", null);
			GameObject ui = Make("UIProcessManager", null, typeof(UIProcessManager));
			GameObject intro = Make("StartCamera", null, typeof(Camera), typeof(StartCamera), typeof(LeftTimeManager));
			StartCamera startCamera = intro.GetComponent<StartCamera>();
			startCamera.leftTimeManager = intro.GetComponent<LeftTimeManager>();
			startCamera.follwCharacter = Follow;
			startCamera.exitTransform = exit;
			startCamera.startPosition = StartPos;
			startCamera.enemys = Enemies;
			ui.GetComponent<UIProcessManager>().startCamera = startCamera;
			GameObject caption = Make("MissionCaption", null, typeof(MeshFilter), typeof(MeshRenderer));
			caption.renderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
			caption.AddComponent<ExText>();
			Make("MissionText", null, typeof(MissionText)).GetComponent<MissionText>().text = caption.GetComponent<ExText>();
			GameObject fade = Make("Fade", null, typeof(MeshRenderer));
			fade.renderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
			fade.AddComponent<FadeInOutProcess>();
			GameObject controller = Make("ControllerManager", null, typeof(ControllerManager));
			controller.GetComponent<ControllerManager>().attackCamera = attack.camera;
			controller.GetComponent<ControllerManager>().scrollCamera = Scroll;
		}

		static void BuildPlayer()
		{
			Player = Make("Player", null);
			Player.layer = 9;
			Player.transform.position = Start;
			Transform p = Player.transform;
			Selected = Make("Selected", p, typeof(MeshRenderer), typeof(SelectedCharacter));
			Selected.renderer.enabled = false;
			Exclamation = Make("ExclamationMark", p, typeof(MeshRenderer), typeof(ScaleEventForExclamationMark));
			Exclamation.transform.localPosition = new Vector3(0f, 4f, 0f);
			Miss = Make("MissMark", p, typeof(MeshRenderer), typeof(ScaleEventForMiss));
			Miss.transform.localPosition = new Vector3(0f, 4f, 0f);
			GameObject zone = Make("AttackArea", p, typeof(SphereCollider), typeof(AttackAreaCheckProcess));
			zone.transform.localPosition = new Vector3(0f, 1.5f, 1.5f);
			zone.GetComponent<SphereCollider>().radius = 1.5f;
			zone.collider.isTrigger = true;
			Heroes = new GameObject[3];
			string[] names = { "Zin", "Dog", "Solid" };
			for (int i = 0; i < 3; i++)
			{
				Heroes[i] = Make(names[i], p, typeof(SphereCollider), typeof(Animation), typeof(NinjaAnimation));
				Heroes[i].layer = 9;
			}
			GameObject steam = Make("Steam", p);
			GameObject sword = Make("SwordLine", p, typeof(MeshRenderer));
			sword.renderer.sharedMaterial = new Material(Shader.Find("Particles/Additive"));
			Transform attackPos = Make("EnemyAttackPosition", p).transform;
			attackPos.localPosition = new Vector3(0f, 0f, 1.5f);

			Player.active = false;
			Player.AddComponent<CapsuleCollider>();
			Player.AddComponent<CharacterController>();
			Ninja = Player.AddComponent<CharacterManager>();
			Ninja.moveTargetPositionObject = Target.gameObject;
			Ninja.playerStartPos = StartPos;
			Ninja.steam = steam;
			Ninja.swordLine = sword.renderer;
			Ninja.enemyAttackPosition = attackPos;
			Player.AddComponent<PlayerChange>().players = Heroes;
			Player.active = true;
		}

		// A wall the view cones and the attack camera know of (tag StaticCollisionObject, a cube
		// mesh for VertexDBForFieldOfView). Add obstacles before the enemies that should see them.
		public static GameObject Obstacle(string name, Vector3 center, Vector3 size)
		{
			GameObject go = Make(name, null, typeof(MeshFilter));
			go.tag = "StaticCollisionObject";
			Mesh cube = new Mesh();
			Vector3[] v = new Vector3[8];
			for (int i = 0; i < 8; i++)
				v[i] = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
			cube.vertices = v;
			go.GetComponent<MeshFilter>().sharedMesh = cube;
			go.transform.position = center;
			go.transform.localScale = size;
			go.AddComponent<BoxCollider>();
			return go;
		}

		// An enemy under "Enemys" with the kind's tag and layer, its CharacterController,
		// HitedFadeEvent, animation, 90-degree view cone of radius 10 at eye height 1, outline,
		// ObjectType (NPC), thrown weapon and iTweenPath; setup sets the script's fields before
		// it wakes. It starts on the path's first node facing +z unless setup says otherwise.
		public static T Enemy<T>(string name, Vector3[] nodes, Action<T> setup = null) where T : MonoBehaviour
		{
			return (T)Enemy(typeof(T), name, nodes, e => { if (setup != null) setup((T)e); });
		}

		public static MonoBehaviour Enemy(Type kind, string name, Vector3[] nodes, Action<MonoBehaviour> setup)
		{
			GameObject go = Make(name, Enemies.transform, typeof(CharacterController), typeof(HitedFadeEvent));
			bool bird = kind == typeof(BirdScript);
			go.tag = bird ? "BirdEnemyObject" : kind == typeof(ParrotScript) ? "ParrotEnemyObject" : "EnemyObject";
			go.layer = bird ? 16 : 10;
			go.transform.position = nodes[0];
			((CharacterController)go.collider).center = new Vector3(0f, 1f, 0f);
			Make("Anim", go.transform, typeof(Animation), typeof(NinjaAnimation));
			GameObject fov = Make("FieldOfView", go.transform);
			fov.transform.localPosition = new Vector3(0f, 1f, 0f);
			fov.active = false;
			FieldOfView view = fov.AddComponent<FieldOfView>();
			view.angle = 90f;
			view.material = new Material(Shader.Find("Unlit/Transparent"));
			fov.active = true;
			Make("Outline", go.transform, typeof(MeshRenderer), typeof(TargetedByPlayer));
			Make("Type", go.transform, typeof(ObjectType)).GetComponent<ObjectType>().objectType = ObjectType.OBJECT_TYPE.NPC;
			GameObject weapon = Make("Weapon", go.transform);
			GameObject path = Make(name + "Path", null);
			path.active = false;
			iTweenPath tweenPath = path.AddComponent<iTweenPath>();
			tweenPath.pathName = name + "Path";
			tweenPath.nodes.AddRange(nodes);
			path.active = true;

			go.active = false;
			MonoBehaviour script = (MonoBehaviour)go.AddComponent(kind);
			Set(script, "path", path.transform);
			Set(script, "throwWeapon", weapon);
			Set(script, "speed", 6f);
			Set(script, "rotationSpeed", 10f);
			Set(script, "walkAnimationSpeed", 1f);
			Set(script, "forceToSetFirstPathPosition", true);
			if (setup != null)
				setup(script);
			go.active = true;
			return script;
		}

		// Sets a public field of a script when it has one of that name.
		public static void Set(object target, string name, object value)
		{
			FieldInfo f = target.GetType().GetField(name);
			if (f != null)
				f.SetValue(target, value);
		}

		// Waits out the level fade-in, taps to start, and runs the intro until the game starts.
		public static void Begin()
		{
			Engine.Step();
			for (int i = 0; i < 200 && FadeInOutProcess.Instance().gameObject.active; i++)
				Engine.Step();
			Press(new Vector3(480f, 320f, 0f));
			Release(new Vector3(480f, 320f, 0f));
			for (int i = 0; i < 1000 && Ninja.WaitGameStart(); i++)
				Engine.Step();
		}

		// Runs frames until the condition holds (at most max frames); whether it came to hold.
		public static bool Until(Func<bool> condition, int max)
		{
			for (int i = 0; i < max && !condition(); i++)
				Engine.Step();
			return condition();
		}

		public static Vector3 Screen(Vector3 world)
		{
			return Camera.main.WorldToScreenPoint(world);
		}

		public static void Press(Vector3 screen)
		{
			Input.mousePosition = screen;
			Input.SetMouseButton(0, true);
			Engine.Step();
		}

		public static void MoveFinger(Vector3 screen)
		{
			Input.mousePosition = screen;
			Engine.Step();
		}

		public static void Release(Vector3 screen)
		{
			Input.mousePosition = screen;
			Input.SetMouseButton(0, false);
			Engine.Step();
		}

		// A finger drawn over the ground from one world point to another, a step a frame.
		public static void Drag(Vector3 from, Vector3 to, int steps, bool release = true)
		{
			Press(Screen(from));
			for (int i = 1; i <= steps; i++)
				MoveFinger(Screen(Vector3.Lerp(from, to, (float)i / steps)));
			if (release)
				Release(Screen(to));
		}

		static GameObject Make(string name, Transform parent, params Type[] components)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.parent = parent;
			foreach (Type t in components)
				go.AddComponent(t);
			return go;
		}
	}
}
