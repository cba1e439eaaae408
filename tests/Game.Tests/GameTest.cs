using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// Base of every test: a fresh engine, empty save folder and new game singletons, as a new
	// launch of the game would have.
	public abstract class GameTest : IDisposable
	{
		protected readonly string SaveDir;

		static readonly List<KeyValuePair<FieldInfo, object>> s_InitialStatics = InitialStatics();

		static List<KeyValuePair<FieldInfo, object>> InitialStatics()
		{
			List<KeyValuePair<FieldInfo, object>> list = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type t in typeof(Main).Assembly.GetTypes())
			{
				if (t.ContainsGenericParameters)
					continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly)
						list.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
			}
			return list;
		}

		protected GameTest()
		{
			Engine.Reset();
			Engine.frameTime = 0.02f;
			SaveDir = Path.Combine(Path.GetTempPath(), "ninja-tests", Guid.NewGuid().ToString("N"));
			Application.persistentDataPath = SaveDir;
			Application.systemLanguage = SystemLanguage.English;
			Screen.width = 960;
			Screen.height = 640;
			ResetSingleton<GameStateHandler>();
			ResetSingleton<ShopStateHandler>();
			ResetSingleton<ItemManager>();
			// The game's statics start again from their initial values, as in a new process (a type
			// initializer runs once per process, so the values it left are kept and put back).
			foreach (KeyValuePair<FieldInfo, object> s in s_InitialStatics)
				s.Key.SetValue(null, s.Value is Array ? ((Array)s.Value).Clone() : s.Value);
			iTweenPath.ClearPath();
			EtceteraAndroid.Reset();
			IABAndroid.Reset();
			FlurryAndroid.Reset();
			MobclixAndroid.Reset();
			OpenFeintFacade.Reset();
			com.ralmedex.RalmedexPlugin.Reset();
			com.tapjoy.TapjoyConnect.Reset();
		}

		public virtual void Dispose()
		{
			Engine.Reset();
			try
			{
				Directory.Delete(SaveDir, true);
			}
			catch (IOException)
			{
			}
		}

		static void ResetSingleton<T>() where T : class, new()
		{
			typeof(Singleton<T>).GetField("s_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}

		protected static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
				Engine.Step();
		}

		// The scene-1 object the Player builds: MainLoop with Main and ButtonUIPickAniMgr.
		protected static GameObject MainLoop()
		{
			GameObject mainLoop = new GameObject("MainLoop");
			mainLoop.AddComponent<Main>();
			mainLoop.AddComponent<ButtonUIPickAniMgr>();
			return mainLoop;
		}

		protected static GameStateHandler States
		{
			get { return Singleton<GameStateHandler>.Instance; }
		}

		// A finger down on one frame and up on the next at a screen point.
		protected static void Tap(Vector3 screen)
		{
			Input.mousePosition = screen;
			Input.SetMouseButton(0, true);
			Engine.Step();
			Input.SetMouseButton(0, false);
			Engine.Step();
		}

		// Taps the object where the camera sees it, then lets the press animation finish.
		protected static void TapObject(Camera cam, GameObject target)
		{
			Tap(cam.WorldToScreenPoint(target.transform.position));
			Frames(20);
		}

		// An orthographic UI camera whose world x, y are screen pixels from the screen's centre.
		protected static Camera UiCamera(string name)
		{
			Camera cam = new GameObject(name).AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = Screen.height / 2f;
			return cam;
		}

		// A button the camera's ray can hit: a renderer and an 80x80 box collider in front of it.
		protected static GameObject UiButton(string name, GameObject parent, float x, float y)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.parent = parent.transform;
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>().size = new Vector3(80, 80, 1);
			go.transform.position = new Vector3(x, y, 100);
			return go;
		}

		protected static void NoErrors()
		{
			Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
		}
	}
}
