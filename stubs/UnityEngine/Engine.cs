// Part of the stand-in for the Unity 3.x engine: the player loop that the host (Player/ or a test)
// drives, level loading through loaders the host registers, destruction, cloning and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		class PendingLoad
		{
			public string name;
			public int index;
			public bool additive;
			public AsyncOperation op;
		}

		// Seconds one frame lasts; the fixed step is the same.
		public static float frameTime = 0.02f;

		static readonly Dictionary<string, Action> s_LevelsByName = new Dictionary<string, Action>();
		static readonly Dictionary<int, Action> s_LevelsByIndex = new Dictionary<int, Action>();
		static readonly Dictionary<int, string> s_LevelNames = new Dictionary<int, string>();
		static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<PendingLoad> s_Loads = new List<PendingLoad>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static float s_FixedAccumulator;

		// Exceptions thrown by the game's messages and coroutines; the loop logs them and goes on,
		// as Unity does.
		public static readonly List<Exception> Errors = new List<Exception>();

		public static bool QuitRequested { get; internal set; }

		[ModuleInitializer]
		internal static void Setup()
		{
			// Unity's Mono runtime has the legacy code pages (EUC-KR, 51949) that the game decodes.
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		}

		public static void RegisterLevel(string name, int index, Action build)
		{
			s_LevelsByName[name] = build;
			s_LevelsByIndex[index] = build;
			s_LevelNames[index] = name;
		}

		// Destroys every object and clears the loop's state and registered levels (for tests).
		public static void Reset()
		{
			foreach (GameObject go in GameObject.s_All.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			GameObject.s_All.Clear();
			s_DestroyQueue.Clear();
			s_Loads.Clear();
			s_LevelsByName.Clear();
			s_LevelsByIndex.Clear();
			s_LevelNames.Clear();
			Errors.Clear();
			QuitRequested = false;
			s_FixedAccumulator = 0f;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			GUI.Reset();
			Resources.Reset();
			Application.lastOpenedURL = null;
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
		}

		public static int Run(int frames)
		{
			int n = 0;
			while (n < frames && !QuitRequested)
			{
				Step();
				n++;
			}
			if (QuitRequested)
				foreach (MonoBehaviour mb in Behaviours(false))
					Call(mb, "OnApplicationQuit");
			return n;
		}

		public static void Step()
		{
			Time.BeginFrame(frameTime);

			RunStarts();
			s_FixedAccumulator += Time.deltaTime;
			while (s_FixedAccumulator >= Time.fixedDeltaTime - 1e-5f && Time.deltaTime > 0f)
			{
				s_FixedAccumulator -= Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in Behaviours(true))
					Call(mb, "FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}

			RunStarts();
			foreach (MonoBehaviour mb in Behaviours(true))
				Call(mb, "Update");
			foreach (MonoBehaviour mb in Behaviours(false))
				foreach (Coroutine co in mb.m_Coroutines.ToArray())
					if (!co.m_Done && co.Ready())
						co.Advance();
			foreach (MonoBehaviour mb in Behaviours(false))
				mb.m_Coroutines.RemoveAll(co => co.m_Done);
			foreach (MonoBehaviour mb in Behaviours(true))
				Call(mb, "LateUpdate");
			foreach (MonoBehaviour mb in Behaviours(true))
				Call(mb, "OnGUI");

			EndFrame();
		}

		static void EndFrame()
		{
			foreach (KeyValuePair<Object, float> d in s_DestroyQueue.ToArray())
			{
				if (d.Value <= Time.time)
				{
					s_DestroyQueue.Remove(d);
					if (Object.IsAlive(d.Key))
						DestroyNow(d.Key);
				}
			}
			while (s_Loads.Count > 0)
			{
				PendingLoad load = s_Loads[0];
				s_Loads.RemoveAt(0);
				DoLoad(load);
			}
			Input.EndFrame();
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Behaviours(true))
			{
				if (mb.m_Started)
					continue;
				mb.m_Started = true;
				MethodInfo m = FindMethod(mb.GetType(), "Start");
				if (m == null)
					continue;
				object r = Invoke(mb, m, null);
				if (r is IEnumerator)
					mb.StartCoroutine((IEnumerator)r);
			}
		}

		// Live behaviours on active objects, in creation order; enabledOnly also skips disabled ones
		// and ones not started yet (except for Start itself, which checks m_Started).
		static List<MonoBehaviour> Behaviours(bool enabledOnly)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.s_All.ToArray())
			{
				if (go.m_Destroyed || !go.m_Active)
					continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_Destroyed || !mb.m_Awoken)
						continue;
					if (enabledOnly && !mb.m_Enabled)
						continue;
					list.Add(mb);
				}
			}
			return list;
		}

		internal static void Awaken(MonoBehaviour mb)
		{
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Call(mb, "Awake");
			}
			if (mb.m_Enabled && mb.m_GameObject.m_Active && !mb.m_Destroyed)
				Call(mb, "OnEnable");
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
					{
						if (found == null || m.GetParameters().Length < found.GetParameters().Length)
							found = m;
					}
				}
			}
			s_Methods[key] = found;
			return found;
		}

		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException ex)
			{
				Report(ex.InnerException);
			}
			catch (ArgumentException ex)
			{
				Report(ex);
			}
			return null;
		}

		internal static void Report(Exception ex)
		{
			Errors.Add(ex);
			Debug.LogException(ex);
		}

		internal static void Call(Component c, string method)
		{
			CallWith(c, method, null);
		}

		// Calls a message on a component; a one-parameter method gets the value. False when the
		// component has no such method.
		internal static bool CallWith(Component c, string method, object value)
		{
			MethodInfo m = FindMethod(c.GetType(), method);
			if (m == null)
				return false;
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			object r = Invoke(c, m, args);
			if (r is IEnumerator && c is MonoBehaviour)
				((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
			return true;
		}

		internal static Type FindType(string fullName)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(fullName);
				if (t != null)
					return t;
			}
			foreach (string name in new string[] { "Plugins", "Game" })
			{
				try
				{
					Type t = Assembly.Load(name).GetType(fullName);
					if (t != null)
						return t;
				}
				catch (Exception)
				{
				}
			}
			return null;
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform)
					DestroyNow(child.gameObject);
				foreach (Component c in go.m_Components.ToArray())
					DestroyComponent(c);
				go.m_Destroyed = true;
				if (go.transform.m_Parent != null)
					go.transform.m_Parent.m_Children.Remove(go.transform);
				GameObject.s_All.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				// Destroying a Transform is silently ignored here. Unity also refuses to destroy a
				// Transform, but it logs an error saying so.
				if (comp is Transform)
					return;
				DestroyComponent(comp);
				comp.m_GameObject.m_Components.Remove(comp);
				return;
			}
			obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.m_Awoken && !mb.m_GameObject.m_IsAsset)
			{
				if (mb.m_Enabled && mb.m_GameObject.m_Active)
					Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
				mb.StopAllCoroutines();
			}
			c.m_Destroyed = true;
		}

		internal static void RequestLoad(string name, int index, bool additive, AsyncOperation op)
		{
			PendingLoad load = new PendingLoad();
			load.name = name;
			load.index = index;
			load.additive = additive;
			load.op = op;
			s_Loads.Add(load);
		}

		internal static bool IsLoading { get { return s_Loads.Count > 0; } }

		static void DoLoad(PendingLoad load)
		{
			Action build = null;
			string name = load.name;
			int index = load.index;
			if (name != null)
			{
				s_LevelsByName.TryGetValue(name, out build);
				foreach (KeyValuePair<int, string> kv in s_LevelNames)
					if (kv.Value == name)
						index = kv.Key;
			}
			else
			{
				s_LevelsByIndex.TryGetValue(index, out build);
				s_LevelNames.TryGetValue(index, out name);
			}
			Debug.Log("Loading level " + (name ?? index.ToString()) + (load.additive ? " (additive)" : ""));
			// A name or index with no registered loader still destroys the current non-persistent
			// objects and updates loadedLevel and loadedLevelName, then simply builds nothing.
			// Unity instead logs an error that the level is not in the build settings and keeps
			// the current level.
			if (!load.additive)
			{
				foreach (GameObject go in GameObject.s_All.ToArray())
					if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroy)
						DestroyNow(go);
				Application.loadedLevel = index;
				Application.loadedLevelName = name ?? "";
				Time.LevelLoaded();
			}
			if (build != null)
			{
				try
				{
					build();
				}
				catch (Exception ex)
				{
					Report(ex);
				}
			}
			if (load.op != null)
				load.op.m_Done = true;
			// OnLevelWasLoaded is sent without the level. A handler declared with one int
			// parameter gets null, which reflection passes as 0, whereas Unity passes the index of
			// the level just loaded.
			foreach (MonoBehaviour mb in Behaviours(false))
				Call(mb, "OnLevelWasLoaded");
		}

		// Unity's serializer gives a script's public (or [SerializeField]) fields a value: empty arrays
		// and lists, empty strings, and new objects of serializable classes such as GUIStyle.
		internal static void FillSerializedFields(Component c)
		{
			if (!(c is MonoBehaviour))
				return;
			for (Type type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(c) != null)
						continue;
					Type ft = f.FieldType;
					if (ft == typeof(string))
						f.SetValue(c, "");
					else if (ft.IsArray && ft.GetArrayRank() == 1)
						f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						f.SetValue(c, Activator.CreateInstance(ft));
					else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && (ft == typeof(GUIStyle) || ft.IsDefined(typeof(SerializableAttribute), false)) && ft.GetConstructor(Type.EmptyTypes) != null)
						f.SetValue(c, Activator.CreateInstance(ft));
				}
			}
		}

		// Instantiate: a copy of the object, its children and components; references inside the
		// copied hierarchy point at the copies.
		internal static Object Clone(Object original, Transform parent)
		{
			if (original is Component && !(original is Transform))
			{
				Component c = (Component)original;
				GameObject copyGo = (GameObject)Clone(c.gameObject, parent);
				int i = c.gameObject.m_Components.IndexOf(c);
				return copyGo.m_Components[i];
			}
			if (original is Transform)
				return ((GameObject)Clone(((Transform)original).gameObject, parent)).transform;
			GameObject src = original as GameObject;
			if (src == null)
			{
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> created = new List<Component>();
			GameObject root = CopyTree(src, map, created);
			root.name = src.name + "(Clone)";
			foreach (Component c in created)
				Remap(c, map);
			foreach (Component c in created)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_GameObject.m_Active)
					Awaken(mb);
			}
			return root;
		}

		static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<Component> created)
		{
			GameObject go = new GameObject(src.name);
			go.layer = src.layer;
			go.tag = src.tag;
			go.m_Active = src.m_Active;
			map[src] = go;
			Transform st = src.transform;
			Transform t = go.transform;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			for (int i = 1; i < src.m_Components.Count; i++)
			{
				Component sc = src.m_Components[i];
				Component c = (Component)s_MemberwiseClone.Invoke(sc, null);
				c.m_GameObject = go;
				c.m_InstanceID = Object.NextId();
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					mb.m_Awoken = false;
					mb.m_Started = false;
					mb.m_Coroutines = new List<Coroutine>();
				}
				go.m_Components.Add(c);
				map[sc] = c;
				created.Add(c);
			}
			foreach (Transform child in st)
			{
				GameObject cc = CopyTree(child.gameObject, map, created);
				cc.transform.m_Parent = t;
				t.m_Children.Add(cc.transform);
			}
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type type = c.GetType(); type != null && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					Object o = v as Object;
					Object mapped;
					if (o != null && map.TryGetValue(o, out mapped))
						f.SetValue(c, mapped);
					else if (v is Array && !f.IsInitOnly)
					{
						Array copy = (Array)((Array)v).Clone();
						for (int i = 0; i < copy.Length; i++)
						{
							Object e = copy.GetValue(i) as Object;
							if (e != null && map.TryGetValue(e, out mapped))
								copy.SetValue(mapped, i);
						}
						f.SetValue(c, copy);
					}
					else if (v is IList && v.GetType().IsGenericType && !f.IsInitOnly)
					{
						IList copy = (IList)Activator.CreateInstance(v.GetType(), v);
						for (int i = 0; i < copy.Count; i++)
						{
							Object e = copy[i] as Object;
							if (e != null && map.TryGetValue(e, out mapped))
								copy[i] = mapped;
						}
						f.SetValue(c, copy);
					}
				}
			}
		}
	}
}
