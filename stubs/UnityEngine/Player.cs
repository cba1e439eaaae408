// Part of the stand-in for the Unity 3.x engine: Application, Time, Input, Screen, Debug and the
// other player services. Input is state that the host or a test sets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
		SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		Unknown,
	}

	public static class Application
	{
		static string s_PersistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

		/// <summary>
		/// platform, isEditor and isPlaying are fixed here (Android, false, true); Unity reports
		/// the platform and mode the player actually runs in.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static int targetFrameRate { get; set; }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isLoadingLevel { get { return Engine.IsLoading; } }
		public static string lastOpenedURL { get; internal set; }

		// The device's writable folder; the host or a test may point it elsewhere.
		public static string persistentDataPath
		{
			// Every read creates the folder first. Unity's persistentDataPath has no setter, while
			// this one can be pointed elsewhere.
			get
			{
				Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
			set { s_PersistentDataPath = value; }
		}

		public static void LoadLevel(string name)
		{
			Engine.RequestLoad(name, -1, false, null);
		}

		public static void LoadLevel(int index)
		{
			Engine.RequestLoad(null, index, false, null);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLoad(name, -1, false, op);
			return op;
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLoad(null, index, false, op);
			return op;
		}

		public static void LoadLevelAdditive(string name)
		{
			Engine.RequestLoad(name, -1, true, null);
		}

		public static void LoadLevelAdditive(int index)
		{
			Engine.RequestLoad(null, index, true, null);
		}

		/// <summary>
		/// Only records the URL and logs it; Unity hands the URL to the system to open.
		/// </summary>
		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
			Debug.Log("OpenURL: " + url);
		}

		/// <summary>
		/// Only logs and sets Engine.QuitRequested; a Unity player closes the application instead.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.QuitRequested = true;
		}
	}

	public static class Time
	{
		static float s_LevelLoadTime;

		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }

		internal static void BeginFrame(float frameTime)
		{
			frameCount++;
			deltaTime = frameTime * timeScale;
			time += deltaTime;
			realtimeSinceStartup += frameTime;
		}

		internal static void LevelLoaded()
		{
			s_LevelLoadTime = time;
		}

		internal static void Reset()
		{
			deltaTime = 0f;
			time = 0f;
			timeScale = 1f;
			frameCount = 0;
			realtimeSinceStartup = 0f;
			s_LevelLoadTime = 0f;
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
			deltaPosition = Vector2.zero;
			tapCount = 1;
		}

		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Menu, Home,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		Mouse0, Mouse1, Mouse2,
	}

	// Input state for the current frame. The host or a test sets it before a frame; the press and
	// release edges and ended touches are cleared at the end of each frame, as Unity does.
	public static class Input
	{
		static readonly bool[] s_Held = new bool[3];
		static readonly bool[] s_Down = new bool[3];
		static readonly bool[] s_Up = new bool[3];
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static bool multiTouchEnabled { get; set; }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }

		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed && !s_Held[button])
				s_Down[button] = true;
			if (!pressed && s_Held[button])
				s_Up[button] = true;
			s_Held[button] = pressed;
		}

		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && s_Keys.Add(key))
				s_KeysDown.Add(key);
			if (!pressed && s_Keys.Remove(key))
				s_KeysUp.Add(key);
		}

		public static void SetTouches(params Touch[] touches)
		{
			s_Touches = touches;
		}

		public static Touch GetTouch(int index)
		{
			return s_Touches[index];
		}

		public static bool GetMouseButton(int button) { return s_Held[button]; }
		public static bool GetMouseButtonDown(int button) { return s_Down[button]; }
		public static bool GetMouseButtonUp(int button) { return s_Up[button]; }
		public static bool GetButton(string name) { return s_Held[ButtonIndex(name)]; }
		public static bool GetButtonDown(string name) { return s_Down[ButtonIndex(name)]; }
		public static bool GetButtonUp(string name) { return s_Up[ButtonIndex(name)]; }
		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }

		static int ButtonIndex(string name)
		{
			switch (name)
			{
				case "Fire1": return 0;
				case "Fire2": return 1;
				case "Fire3": return 2;
			}
			throw new ArgumentException("Input Button " + name + " is not setup.");
		}

		internal static void EndFrame()
		{
			for (int i = 0; i < 3; i++)
			{
				s_Down[i] = false;
				s_Up[i] = false;
			}
			s_KeysDown.Clear();
			s_KeysUp.Clear();
			List<Touch> left = new List<Touch>();
			foreach (Touch t in s_Touches)
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
					continue;
				Touch s = t;
				s.phase = TouchPhase.Stationary;
				s.deltaPosition = Vector2.zero;
				left.Add(s);
			}
			s_Touches = left.ToArray();
		}

		internal static void Reset()
		{
			for (int i = 0; i < 3; i++)
				s_Held[i] = false;
			s_Keys.Clear();
			s_Touches = new Touch[0];
			mousePosition = Vector3.zero;
			EndFrame();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here and starting at 960 by 640; in Unity width and height are read-only and
		/// report the real screen.
		/// </summary>
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
		public static float dpi { get; set; } = 240f;

		/// <summary>
		/// fullscreen is ignored here; Unity applies it along with the size.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		/// <summary>
		/// context is ignored here; Unity uses it to point at that object in the editor.
		/// </summary>
		public static void Log(object message, Object context)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogException(Exception exception)
		{
			Console.WriteLine("Exception: " + exception);
		}

		/// <summary>
		/// The Draw calls do nothing here; Unity draws these lines in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Fixed values that a test may set; Unity reads these from the device.
		/// </summary>
		public static int graphicsShaderLevel { get; set; } = 30;
		public static string deviceModel { get; set; } = "Android device";
		public static string deviceUniqueIdentifier { get; set; } = "0000000000000000";
		public static string operatingSystem { get; set; } = "Android OS 2.3";
	}

	public struct LayerMask
	{
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "", "UI" };

		public int value;

		public static implicit operator int(LayerMask mask)
		{
			return mask.value;
		}

		public static implicit operator LayerMask(int value)
		{
			LayerMask m;
			m.value = value;
			return m;
		}

		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(s_Names, layerName);
		}

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < s_Names.Length ? s_Names[layer] : "";
		}
	}
}
