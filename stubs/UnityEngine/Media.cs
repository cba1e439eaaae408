// Part of the stand-in for the Unity engine: renderers, materials, meshes, textures, sound, animation, particles and Resources (nothing is drawn or heard).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// Tells a component from its Instantiate copy, which starts with the same field values (the
	// engine remaps fields that hold components, so a plain `this` field would not do).
	sealed class CopyGuard
	{
		readonly object m_Owner;

		CopyGuard(object owner)
		{
			m_Owner = owner;
		}

		// True when `owner` is a copy seeing its original's guard for the first time; it then
		// takes a guard of its own and should copy what it must not share.
		internal static bool IsNewCopy(ref CopyGuard guard, object owner)
		{
			if (guard != null && ReferenceEquals(guard.m_Owner, owner))
				return false;
			bool copy = guard != null;
			guard = new CopyGuard(owner);
			return copy;
		}
	}

	public class Shader : Object
	{
		static Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		internal Shader(string shaderName)
		{
			name = shaderName;
		}

		// Any name gives a shader; the same name gives the same shader.
		public static Shader Find(string name)
		{
			if (name == null)
				return null;
			Shader shader;
			if (!s_Shaders.TryGetValue(name, out shader) || shader == null)
			{
				shader = new Shader(name);
				s_Shaders[name] = shader;
			}
			return shader;
		}
	}

	public class Material : Object
	{
		// Renderer that made this material as its own instance (Renderer.material), or null.
		internal Renderer m_Owner;

		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public Shader shader;

		public Material(Shader shader)
		{
			name = "";
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			CopyPropertiesFromMaterial(source);
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetColor(string propertyName, Color color)
		{
			m_Colors[propertyName] = color;
		}

		// "_Color" is white until set, as in the usual shaders; other unset colours are clear.
		public Color GetColor(string propertyName)
		{
			Color color;
			if (m_Colors.TryGetValue(propertyName, out color))
				return color;
			return propertyName == "_Color" ? Color.white : Color.clear;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			m_Textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture texture;
			m_Textures.TryGetValue(propertyName, out texture);
			return texture;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			m_Offsets[propertyName] = offset;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 offset;
			if (m_Offsets.TryGetValue(propertyName, out offset))
				return offset;
			return new Vector2(0, 0);
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			m_Scales[propertyName] = scale;
		}

		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 scale;
			if (m_Scales.TryGetValue(propertyName, out scale))
				return scale;
			return new Vector2(1, 1);
		}

		// Copies every property; the shader and name stay.
		public void CopyPropertiesFromMaterial(Material mat)
		{
			m_Colors = new Dictionary<string, Color>(mat.m_Colors);
			m_Textures = new Dictionary<string, Texture>(mat.m_Textures);
			m_Offsets = new Dictionary<string, Vector2>(mat.m_Offsets);
			m_Scales = new Dictionary<string, Vector2>(mat.m_Scales);
			m_Floats = new Dictionary<string, float>(mat.m_Floats);
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			name = "";
			this.width = width;
			this.height = height;
		}
	}

	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		CopyGuard m_Guard;

		public bool enabled = true;

		void Own()
		{
			if (CopyGuard.IsNewCopy(ref m_Guard, this))
				m_Materials = (Material[])m_Materials.Clone();
		}

		Material Instance(int index)
		{
			Material mat = m_Materials[index];
			if (ReferenceEquals(mat, null))
			{
				mat = new Material(Shader.Find("Diffuse"));
				mat.name = "Default-Diffuse (Instance)";
				mat.m_Owner = this;
				m_Materials[index] = mat;
			}
			else if (!ReferenceEquals(mat.m_Owner, this))
			{
				Material source = mat;
				mat = new Material(source);
				mat.name = source.name + " (Instance)";
				mat.m_Owner = this;
				m_Materials[index] = mat;
			}
			return mat;
		}

		// This renderer's own copy of its first material, made on first use (a default one when it has none).
		public Material material
		{
			get
			{
				Own();
				if (m_Materials.Length == 0)
					m_Materials = new Material[1];
				return Instance(0);
			}
			set
			{
				sharedMaterial = value;
			}
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				Own();
				if (m_Materials.Length == 0)
					m_Materials = new Material[1];
				m_Materials[0] = value;
			}
		}

		public Material[] materials
		{
			get
			{
				Own();
				for (int i = 0; i < m_Materials.Length; i++)
					Instance(i);
				return (Material[])m_Materials.Clone();
			}
			set
			{
				sharedMaterials = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set
			{
				Own();
				m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
			}
		}

		public bool isVisible
		{
			get { return enabled && gameObject != null && gameObject.active; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5.0f;
	}

	public class Mesh : Object
	{
		// MeshFilter that made this mesh as its own instance (MeshFilter.mesh), or null.
		internal MeshFilter m_Owner;

		Vector3[] m_Vertices = new Vector3[0];
		Vector3[] m_Normals = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0];
		Vector2[] m_Uv2 = new Vector2[0];
		Color[] m_Colors = new Color[0];
		List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

		public Bounds bounds;

		public Mesh()
		{
			name = "";
		}

		internal Mesh Copy()
		{
			Mesh copy = new Mesh();
			copy.name = name + " Instance";
			copy.m_Vertices = (Vector3[])m_Vertices.Clone();
			copy.m_Normals = (Vector3[])m_Normals.Clone();
			copy.m_Uv = (Vector2[])m_Uv.Clone();
			copy.m_Uv2 = (Vector2[])m_Uv2.Clone();
			copy.m_Colors = (Color[])m_Colors.Clone();
			copy.m_SubMeshes = new List<int[]>();
			foreach (int[] triangles in m_SubMeshes)
				copy.m_SubMeshes.Add((int[])triangles.Clone());
			copy.bounds = bounds;
			return copy;
		}

		public Vector3[] vertices
		{
			get { return m_Vertices; }
			set { m_Vertices = value ?? new Vector3[0]; }
		}

		public Vector2[] uv
		{
			get { return m_Uv; }
			set { m_Uv = value ?? new Vector2[0]; }
		}

		public Color[] colors
		{
			get { return m_Colors; }
			set { m_Colors = value ?? new Color[0]; }
		}

		// Every sub-mesh's triangles in one list; setting makes a single sub-mesh.
		public int[] triangles
		{
			get
			{
				if (m_SubMeshes.Count == 1)
					return m_SubMeshes[0];
				List<int> all = new List<int>();
				foreach (int[] triangles in m_SubMeshes)
					all.AddRange(triangles);
				return all.ToArray();
			}
			set
			{
				m_SubMeshes = new List<int[]> { value ?? new int[0] };
			}
		}

		public int subMeshCount
		{
			get { return m_SubMeshes.Count; }
			set
			{
				while (m_SubMeshes.Count > value && m_SubMeshes.Count > 1)
					m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1);
				while (m_SubMeshes.Count < value)
					m_SubMeshes.Add(new int[0]);
			}
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			if (submesh < 0 || submesh >= m_SubMeshes.Count)
			{
				Debug.LogError("Failed setting triangles. Submesh index is out of bounds.");
				return;
			}
			m_SubMeshes[submesh] = triangles ?? new int[0];
		}

		public int[] GetTriangles(int submesh)
		{
			return m_SubMeshes[submesh];
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 lo = m_Vertices[0];
			Vector3 hi = m_Vertices[0];
			foreach (Vector3 v in m_Vertices)
			{
				lo = new Vector3(Math.Min(lo.x, v.x), Math.Min(lo.y, v.y), Math.Min(lo.z, v.z));
				hi = new Vector3(Math.Max(hi.x, v.x), Math.Max(hi.y, v.y), Math.Max(hi.z, v.z));
			}
			bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;

		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set { m_Mesh = value; }
		}

		// This filter's own mesh: a new empty one when none is set, a copy of a shared one on first use.
		public Mesh mesh
		{
			get
			{
				if (ReferenceEquals(m_Mesh, null))
				{
					m_Mesh = new Mesh();
					m_Mesh.m_Owner = this;
				}
				else if (!ReferenceEquals(m_Mesh.m_Owner, this))
				{
					m_Mesh = m_Mesh.Copy();
					m_Mesh.m_Owner = this;
				}
				return m_Mesh;
			}
			set
			{
				m_Mesh = value;
				if (!ReferenceEquals(value, null) && ReferenceEquals(value.m_Owner, null))
					value.m_Owner = this;
			}
		}
	}

	public class TextAsset : Object
	{
		byte[] m_Bytes;
		string m_Text;

		public TextAsset(string text)
		{
			name = "";
			m_Text = text ?? "";
			m_Bytes = Encoding.UTF8.GetBytes(m_Text);
		}

		internal TextAsset(string assetName, byte[] bytes)
		{
			name = assetName;
			m_Bytes = bytes;
			using (StreamReader reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true))
				m_Text = reader.ReadToEnd();
		}

		public byte[] bytes
		{
			get { return m_Bytes; }
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		// Seconds; a test may set it.
		public float length { get; set; }
	}

	public enum AudioRolloffMode
	{
		Logarithmic = 0,
		Linear = 1
	}

	// Plays nothing; records what was played in `played` and keeps isPlaying for the clip's length.
	public class AudioSource : Behaviour
	{
		CopyGuard m_Guard;
		List<string> m_Played = new List<string>();
		float m_Volume = 1.0f;
		float m_PlayEnd = -1.0f;
		float m_OneShotEnd = -1.0f;
		bool m_Playing;

		public AudioClip clip;
		public float pitch = 1.0f;
		public bool loop;
		public float maxDistance = 500.0f;
		public float dopplerLevel = 1.0f;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

		// Names of the clips played (Play and PlayOneShot), oldest first; a copy starts empty.
		public List<string> played
		{
			get
			{
				if (CopyGuard.IsNewCopy(ref m_Guard, this))
					m_Played = new List<string>();
				return m_Played;
			}
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Math.Max(0.0f, Math.Min(1.0f, value)); }
		}

		static float Duration(AudioClip clip, float pitch)
		{
			if (pitch == 0)
				return float.PositiveInfinity;
			return clip.length / Math.Abs(pitch);
		}

		public bool isPlaying
		{
			get
			{
				float now = Time.time;
				if (m_Playing && (loop || now < m_PlayEnd))
					return true;
				return now < m_OneShotEnd;
			}
		}

		public void Play()
		{
			if (clip == null)
				return;
			played.Add(clip.name);
			m_Playing = true;
			m_PlayEnd = Time.time + Duration(clip, pitch);
		}

		public void Stop()
		{
			m_Playing = false;
			m_OneShotEnd = -1.0f;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1.0f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
				return;
			played.Add(clip.name);
			m_OneShotEnd = Math.Max(m_OneShotEnd, Time.time + Duration(clip, pitch));
		}
	}

	// Legacy particles: no simulation.
	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;
		public float maxEnergy = 1.0f;
		public Vector3 worldVelocity = Vector3.zero;
		public Vector3 localVelocity = Vector3.zero;

		public void ClearParticles()
		{
		}
	}

	// Legacy particle collisions: while its emitter emits, the particles' path (emitter velocity
	// times maxEnergy) meets the first collider on collidesWith; with sendCollisionMessage both
	// objects get OnParticleCollision (Physics.Simulate, each fixed step).
	public class WorldParticleCollider : Component
	{
		public bool sendCollisionMessage;
		public LayerMask collidesWith = -1;
	}

	public enum WrapMode
	{
		Default = 0,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public class AnimationClip : Object
	{
		public AnimationClip()
		{
			name = "";
		}

		// Seconds; a test may set it.
		public float length { get; set; } = 1.0f;
		public WrapMode wrapMode;
	}

	// The state of one clip. Time runs with Time.time from Play on, at `speed`; a state that is not
	// looping stops and rewinds once it has played `length` seconds.
	public class AnimationState
	{
		internal Animation m_Animation;
		bool m_Enabled;
		float m_Time;
		float m_Stamp;
		float m_Speed = 1.0f;

		public string name;
		public float length = 1.0f;
		public WrapMode wrapMode;
		public float weight;
		public int layer;
		public AnimationClip clip;

		internal AnimationState(Animation animation, string name)
		{
			m_Animation = animation;
			this.name = name;
		}

		internal AnimationState Copy(Animation animation)
		{
			AnimationState copy = (AnimationState)MemberwiseClone();
			copy.m_Animation = animation;
			return copy;
		}

		void Advance()
		{
			float now = Time.time;
			float dt = now - m_Stamp;
			if (m_Enabled && dt != 0)
				m_Time += dt * m_Speed;
			m_Stamp = now;
		}

		bool Looping
		{
			get
			{
				WrapMode mode = wrapMode;
				if (mode == WrapMode.Default && m_Animation != null)
					mode = m_Animation.wrapMode;
				return mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever;
			}
		}

		void Refresh()
		{
			Advance();
			if (m_Enabled && !Looping && (m_Speed >= 0 ? m_Time >= length : m_Time <= 0))
			{
				m_Enabled = false;
				m_Time = 0;
			}
		}

		internal bool playing
		{
			get
			{
				Refresh();
				return m_Enabled;
			}
		}

		public bool enabled
		{
			get
			{
				Refresh();
				return m_Enabled;
			}
			set
			{
				Advance();
				m_Enabled = value;
			}
		}

		public float time
		{
			get
			{
				Refresh();
				return m_Time;
			}
			set
			{
				Advance();
				m_Time = value;
			}
		}

		public float speed
		{
			get { return m_Speed; }
			set
			{
				Advance();
				m_Speed = value;
			}
		}

		internal void Start()
		{
			if (!playing)
				time = 0;
			enabled = true;
			weight = 1.0f;
		}

		internal void Stop()
		{
			Advance();
			m_Enabled = false;
			m_Time = 0;
			weight = 0;
		}
	}

	// Legacy animation. With no scenes, a state is made on first use of a name (length 1 s) unless
	// AddClip gave it a clip.
	public class Animation : Behaviour, IEnumerable
	{
		CopyGuard m_Guard;
		List<AnimationState> m_States = new List<AnimationState>();

		public AnimationClip clip;
		public WrapMode wrapMode;

		void Own()
		{
			if (CopyGuard.IsNewCopy(ref m_Guard, this))
			{
				List<AnimationState> states = new List<AnimationState>();
				foreach (AnimationState state in m_States)
					states.Add(state.Copy(this));
				m_States = states;
			}
		}

		AnimationState Find(string name)
		{
			Own();
			foreach (AnimationState state in m_States)
			{
				if (state.name == name)
					return state;
			}
			return null;
		}

		AnimationState GetState(string name)
		{
			AnimationState state = Find(name);
			if (state == null)
			{
				state = new AnimationState(this, name);
				if (clip != null && clip.name == name)
				{
					state.clip = clip;
					state.length = clip.length;
					state.wrapMode = clip.wrapMode;
				}
				m_States.Add(state);
			}
			return state;
		}

		public AnimationState this[string name]
		{
			get { return GetState(name); }
		}

		public bool isPlaying
		{
			get
			{
				Own();
				foreach (AnimationState state in m_States)
				{
					if (state.playing)
						return true;
				}
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = Find(name);
			return state != null && state.playing;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = GetState(newName);
			state.clip = clip;
			state.length = clip.length;
			state.wrapMode = clip.wrapMode;
		}

		// Stops the others; a state that is already playing goes on without rewinding.
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState target = GetState(animation);
			foreach (AnimationState state in m_States)
			{
				if (state != target && (mode == PlayMode.StopAll || state.layer == target.layer))
					state.Stop();
			}
			target.Start();
			return true;
		}

		// No blending here: the same as Play.
		public void CrossFade(string animation)
		{
			CrossFade(animation, 0.3f, PlayMode.StopSameLayer);
		}

		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			Play(animation, mode);
		}

		public void Stop()
		{
			Own();
			foreach (AnimationState state in m_States)
				state.Stop();
		}

		public void Rewind(string name)
		{
			AnimationState state = Find(name);
			if (state != null)
				state.time = 0;
		}

		public IEnumerator GetEnumerator()
		{
			Own();
			return new List<AnimationState>(m_States).GetEnumerator();
		}
	}

	// Loads files copied to <output>/Resources: text gives a TextAsset, images a blank Texture2D (size from
	// the header when it can be read), .mat a Material, sound an AudioClip (.wav length from its header),
	// .prefab an empty GameObject template. Names are matched ignoring case; null when no file is there.
	public sealed class Resources
	{
		static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		static readonly string[] s_TextExt = { ".txt", ".xml", ".csv", ".bytes", ".json", ".html", ".htm", ".yaml", ".fnt" };
		static readonly string[] s_ImageExt = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".gif" };
		static readonly string[] s_SoundExt = { ".wav", ".ogg", ".mp3", ".aif", ".aiff" };

		internal static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		// Forgets loaded assets (for tests).
		internal static void Reset()
		{
			s_Cache.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path))
				return null;
			if (systemTypeInstance == null)
				systemTypeInstance = typeof(Object);
			string[] parts = path.Replace('\\', '/').Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
				return null;
			string dir = Root;
			for (int i = 0; i < parts.Length - 1 && dir != null; i++)
				dir = Match(Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0], parts[i]);
			if (dir == null || !Directory.Exists(dir))
				return null;

			string baseName = parts[parts.Length - 1];
			List<string> files = new List<string>();
			foreach (string file in Directory.GetFiles(dir))
			{
				if (string.Equals(Path.GetFileNameWithoutExtension(file), baseName, StringComparison.OrdinalIgnoreCase))
					files.Add(file);
			}
			// Exact case first, then by name, so the choice does not depend on the file system.
			files.Sort((a, b) =>
			{
				bool ea = Path.GetFileNameWithoutExtension(a) == baseName;
				bool eb = Path.GetFileNameWithoutExtension(b) == baseName;
				if (ea != eb)
					return ea ? -1 : 1;
				return string.CompareOrdinal(a, b);
			});
			foreach (string file in files)
			{
				Type assetType = AssetType(Path.GetExtension(file).ToLowerInvariant());
				if (assetType == null || !systemTypeInstance.IsAssignableFrom(assetType))
					continue;
				Object asset;
				if (s_Cache.TryGetValue(file, out asset) && asset != null)
					return asset;
				asset = LoadFile(file, baseName);
				s_Cache[file] = asset;
				return asset;
			}
			return null;
		}

		static string Match(string[] entries, string name)
		{
			string found = null;
			foreach (string entry in entries)
			{
				string entryName = Path.GetFileName(entry);
				if (entryName == name)
					return entry;
				if (found == null && string.Equals(entryName, name, StringComparison.OrdinalIgnoreCase))
					found = entry;
			}
			return found;
		}

		static Type AssetType(string ext)
		{
			if (Array.IndexOf(s_TextExt, ext) >= 0)
				return typeof(TextAsset);
			if (Array.IndexOf(s_ImageExt, ext) >= 0)
				return typeof(Texture2D);
			if (Array.IndexOf(s_SoundExt, ext) >= 0)
				return typeof(AudioClip);
			if (ext == ".mat")
				return typeof(Material);
			if (ext == ".prefab")
				return typeof(GameObject);
			return null;
		}

		static Object LoadFile(string file, string baseName)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			Type type = AssetType(ext);
			if (type == typeof(TextAsset))
				return new TextAsset(baseName, File.ReadAllBytes(file));
			if (type == typeof(Texture2D))
			{
				int width, height;
				ImageSize(File.ReadAllBytes(file), out width, out height);
				Texture2D texture = new Texture2D(width, height);
				texture.name = baseName;
				return texture;
			}
			if (type == typeof(AudioClip))
				return new AudioClip(baseName, ext == ".wav" ? WavLength(File.ReadAllBytes(file)) : 0.0f);
			if (type == typeof(Material))
			{
				Material material = new Material(Shader.Find("Diffuse"));
				material.name = baseName;
				return material;
			}
			return LoadPrefab(File.ReadAllLines(file), baseName);
		}

		// A prefab file in its plainest form: lines "component Type..." for the root and
		// "child Name Type..." for a child object, with engine or game component types.
		static GameObject LoadPrefab(string[] lines, string baseName)
		{
			GameObject root = GameObject.CreateAsset(baseName);
			foreach (string line in lines)
			{
				string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length < 2 || (words[0] != "component" && words[0] != "child"))
					continue;
				GameObject target = root;
				int first = 1;
				if (words[0] == "child")
				{
					target = GameObject.CreateAsset(words[1]);
					target.transform.parent = root.transform;
					first = 2;
				}
				for (int i = first; i < words.Length; i++)
					target.AddComponent(Engine.FindType("UnityEngine." + words[i]) ?? Engine.FindType(words[i]));
			}
			return root;
		}

		static int BigEndian(byte[] b, int at, int count)
		{
			int value = 0;
			for (int i = 0; i < count; i++)
				value = (value << 8) | b[at + i];
			return value;
		}

		// Width and height from a PNG or JPEG header; 0 when unknown.
		static void ImageSize(byte[] b, out int width, out int height)
		{
			width = 0;
			height = 0;
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
			{
				width = BigEndian(b, 16, 4);
				height = BigEndian(b, 20, 4);
				return;
			}
			if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8)
				return;
			int at = 2;
			while (at + 9 < b.Length && b[at] == 0xFF)
			{
				int marker = b[at + 1];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					height = BigEndian(b, at + 5, 2);
					width = BigEndian(b, at + 7, 2);
					return;
				}
				at += 2 + BigEndian(b, at + 2, 2);
			}
		}

		// Seconds of sound in a RIFF WAVE file; 0 when unknown.
		static float WavLength(byte[] b)
		{
			if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE")
				return 0.0f;
			int byteRate = 0;
			int at = 12;
			while (at + 8 <= b.Length)
			{
				string id = Encoding.ASCII.GetString(b, at, 4);
				int size = BitConverter.ToInt32(b, at + 4);
				if (id == "fmt " && at + 16 <= b.Length)
					byteRate = BitConverter.ToInt32(b, at + 16);
				else if (id == "data")
				{
					if (byteRate <= 0)
						return 0.0f;
					size = Math.Min(size, b.Length - at - 8);
					return (float)size / byteRate;
				}
				if (size < 0)
					return 0.0f;
				at += 8 + size + (size & 1);
			}
			return 0.0f;
		}
	}
}
