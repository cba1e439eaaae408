using System;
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

		protected GameTest()
		{
			Engine.Reset();
			SaveDir = Path.Combine(Path.GetTempPath(), "ninja-tests", Guid.NewGuid().ToString("N"));
			Application.persistentDataPath = SaveDir;
			Application.systemLanguage = SystemLanguage.English;
			Screen.width = 960;
			Screen.height = 640;
			ResetSingleton<GameStateHandler>();
			ResetSingleton<ShopStateHandler>();
			ResetSingleton<ItemManager>();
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

		protected static void NoErrors()
		{
			Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
		}
	}
}
