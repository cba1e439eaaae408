// Stands in for iTween (the tweening library for Unity): the static MoveTo, ScaleTo, ScaleFrom, RotateTo,
// Stop, Init, Hash, CameraFadeAdd and CameraFadeTo the scripts call, written from their calls. Each tween
// is an iTween component on its target that moves, scales, rotates or fades in Update over Time.deltaTime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Each MoveTo, ScaleTo, ScaleFrom, RotateTo or CameraFadeTo call adds a separate iTween component,
/// which copies its arguments into a case-insensitive dictionary. Update waits out the delay. Begin
/// then reads the start and end values once, drops an older running tween of the same kind, and
/// takes the duration from speed or time. Apply eases and writes the value every frame. EndCycle
/// then ends, restarts or reverses the tween and sends oncomplete. A fade only changes a static
/// amount, which CameraFadeAmount reads.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		spring,
		easeInSine,
		easeOutSine,
		easeInOutQuad,
		easeOutCubic,
		easeInOutCubic,
		easeInExpo,
		easeOutExpo,
		easeOutCirc,
		easeOutBack,
		easeOutElastic
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	enum Kind
	{
		Move,
		Scale,
		Rotate,
		Fade
	}

	static GameObject s_CameraFade;
	static float s_CameraFadeAmount;

	Kind m_Kind;
	bool m_From;
	Dictionary<string, object> m_Args;
	EaseType m_Ease;
	LoopType m_Loop;
	float m_Delay;
	float m_Wait;
	float m_Time;
	float m_Run;
	bool m_Begun;
	bool m_Running;
	bool m_Reverse;
	bool m_Done;
	Vector3 m_Start;
	Vector3 m_End;
	Vector3[] m_Path;
	float[] m_PathAt;

	/// <summary>The camera fade's opacity (0 clear, 1 covered); 0 when there is no fade object.</summary>
	public static float CameraFadeAmount
	{
		get { return s_CameraFade ? s_CameraFadeAmount : 0f; }
	}

	public static void Init(GameObject target)
	{
		// Nothing to warm up here.
	}

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		if (args.Length % 2 != 0)
			Debug.LogError("iTween.Hash: odd number of arguments");
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Move, false);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Scale, false);
	}

	/// <summary>When the tween starts (after its delay) the scale jumps to the given one and tweens back.</summary>
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Scale, true);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Rotate, false);
	}

	public static void Stop(GameObject target)
	{
		if (target == null)
			return;
		foreach (iTween t in target.GetComponents<iTween>())
			t.Dispose();
	}

	/// <summary>
	/// The texture is ignored and no GUITexture is created, unlike iTween, whose fade object draws
	/// the given texture over the screen. Here depth only sets the object's z position.
	/// </summary>
	public static GameObject CameraFadeAdd(Texture2D texture, int depth)
	{
		if (!s_CameraFade)
		{
			s_CameraFade = new GameObject("iTween Camera Fade");
			s_CameraFade.transform.position = new Vector3(0.5f, 0.5f, depth);
			s_CameraFadeAmount = 0f;
		}
		return s_CameraFade;
	}

	public static void CameraFadeTo(Hashtable args)
	{
		if (!s_CameraFade)
		{
			Debug.LogError("iTween.CameraFadeTo: call CameraFadeAdd first");
			return;
		}
		Launch(s_CameraFade, args, Kind.Fade, false);
	}

	static void Launch(GameObject target, Hashtable args, Kind kind, bool from)
	{
		if (target == null)
		{
			Debug.LogError("iTween: no target for " + kind);
			return;
		}
		iTween t = target.AddComponent<iTween>();
		t.m_Kind = kind;
		t.m_From = from;
		t.m_Args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		if (args != null)
		{
			foreach (DictionaryEntry e in args)
				t.m_Args[e.Key.ToString()] = e.Value;
		}
		t.m_Ease = ParseEnum(t.Get("easetype"), EaseType.easeOutExpo);
		t.m_Loop = ParseEnum(t.Get("looptype"), LoopType.none);
		t.m_Delay = t.Float("delay", 0f);
		t.m_Wait = t.m_Delay;
	}

	void Update()
	{
		if (m_Done)
			return;
		float dt = Time.deltaTime;
		if (!m_Running)
		{
			m_Wait -= dt;
			if (m_Wait > 0f)
				return;
			if (!m_Begun)
				Begin();
			m_Running = true;
		}
		m_Run += dt;
		float u = m_Time > 0f ? m_Run / m_Time : 1f;
		if (u < 1f)
		{
			Apply(m_Reverse ? 1f - u : u);
			return;
		}
		Apply(m_Reverse ? 0f : 1f);
		EndCycle();
	}

	// Takes the start and end values as they are now; a newer tween of the same kind and direction
	// replaces an older running one on the object (so ScaleFrom and ScaleTo may run side by side).
	void Begin()
	{
		m_Begun = true;
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other != this && other.m_Begun && !other.m_Done && other.m_Kind == m_Kind && other.m_From == m_From)
				other.Dispose();
		}
		Transform t = transform;
		switch (m_Kind)
		{
		case Kind.Move:
			m_Start = t.position;
			m_End = Target(m_Start, "position");
			Vector3[] path = Get("path") as Vector3[];
			if (path != null && path.Length > 0)
				BuildPath(path);
			break;
		case Kind.Scale:
			m_Start = t.localScale;
			m_End = Target(m_Start, "scale");
			break;
		case Kind.Rotate:
			m_Start = t.eulerAngles;
			Vector3 to = Target(m_Start, "rotation");
			m_End = m_Start + new Vector3(Turn(m_Start.x, to.x), Turn(m_Start.y, to.y), Turn(m_Start.z, to.z));
			break;
		case Kind.Fade:
			m_Start = new Vector3(s_CameraFadeAmount, 0f, 0f);
			m_End = new Vector3(Float("amount", 0f), 0f, 0f);
			break;
		}
		if (m_From)
		{
			Vector3 swap = m_Start;
			m_Start = m_End;
			m_End = swap;
		}
		if (Get("speed") != null)
		{
			float speed = Float("speed", 0f);
			float length = m_Path != null ? m_PathAt[m_PathAt.Length - 1] : Vector3.Distance(m_Start, m_End);
			m_Time = speed > 0f ? length / speed : 0f;
		}
		else
			m_Time = Float("time", 1f);
	}

	// The path is followed as a polyline by arc length, from where the object is if that is not its first node.
	void BuildPath(Vector3[] nodes)
	{
		List<Vector3> points = new List<Vector3>();
		if (nodes[0] != m_Start)
			points.Add(m_Start);
		points.AddRange(nodes);
		m_Path = points.ToArray();
		m_PathAt = new float[m_Path.Length];
		for (int i = 1; i < m_Path.Length; i++)
			m_PathAt[i] = m_PathAt[i - 1] + Vector3.Distance(m_Path[i - 1], m_Path[i]);
		m_End = m_Path[m_Path.Length - 1];
	}

	Vector3 PathPoint(float f, out Vector3 dir)
	{
		float total = m_PathAt[m_PathAt.Length - 1];
		float s = Mathf.Clamp01(f) * total;
		int i = 1;
		while (i < m_Path.Length - 1 && m_PathAt[i] < s)
			i++;
		if (m_Path.Length == 1)
		{
			dir = Vector3.zero;
			return m_Path[0];
		}
		dir = m_Path[i] - m_Path[i - 1];
		float seg = m_PathAt[i] - m_PathAt[i - 1];
		return seg > 0f ? m_Path[i - 1] + dir * ((s - m_PathAt[i - 1]) / seg) : m_Path[i];
	}

	void Apply(float p)
	{
		float e = Ease(m_Ease, p);
		Vector3 v = m_Start + (m_End - m_Start) * e;
		switch (m_Kind)
		{
		case Kind.Move:
			Vector3 dir = m_End - m_Start;
			if (m_Path != null)
				v = PathPoint(e, out dir);
			transform.position = v;
			if (Get("orienttopath") is bool && (bool)Get("orienttopath") && dir != Vector3.zero)
				transform.LookAt(v + (m_Reverse ? -dir : dir));
			break;
		case Kind.Scale:
			transform.localScale = v;
			break;
		case Kind.Rotate:
			transform.eulerAngles = v;
			break;
		case Kind.Fade:
			s_CameraFadeAmount = v.x;
			break;
		}
	}

	// A cycle is done: a plain tween ends, a loop starts over, a ping-pong turns; each sends oncomplete.
	void EndCycle()
	{
		m_Running = false;
		m_Run = 0f;
		m_Wait = m_Delay;
		if (m_Loop == LoopType.none)
			Dispose();
		else if (m_Loop == LoopType.loop)
			Apply(0f);
		else
			m_Reverse = !m_Reverse;

		object method = Get("oncomplete");
		if (method == null)
			return;
		object given = Get("oncompletetarget");
		GameObject target = given != null ? given as GameObject : gameObject;
		if (target)
			target.SendMessage(method.ToString(), Get("oncompleteparams"), SendMessageOptions.DontRequireReceiver);
	}

	void Dispose()
	{
		if (m_Done)
			return;
		m_Done = true;
		enabled = false;
		Destroy(this);
	}

	Vector3 Target(Vector3 current, string key)
	{
		Vector3 v = current;
		if (Get(key) is Vector3)
			v = (Vector3)Get(key);
		if (Get("x") != null)
			v.x = Float("x", v.x);
		if (Get("y") != null)
			v.y = Float("y", v.y);
		if (Get("z") != null)
			v.z = Float("z", v.z);
		return v;
	}

	object Get(string key)
	{
		object value;
		return m_Args.TryGetValue(key, out value) ? value : null;
	}

	float Float(string key, float fallback)
	{
		object value = Get(key);
		return value == null ? fallback : Convert.ToSingle(value, CultureInfo.InvariantCulture);
	}

	static T ParseEnum<T>(object value, T fallback) where T : struct
	{
		if (value is T)
			return (T)value;
		T parsed;
		if (value is string && Enum.TryParse((string)value, true, out parsed))
			return parsed;
		return fallback;
	}

	static float Turn(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f)
			d -= 360f;
		else if (d < -180f)
			d += 360f;
		return d;
	}

	// Easing curves over p in [0,1]; 0 and 1 map exactly to the ends.
	static float Ease(EaseType type, float p)
	{
		if (p <= 0f)
			return 0f;
		if (p >= 1f)
			return 1f;
		float q = p - 1f;
		switch (type)
		{
		case EaseType.spring:
			return (Mathf.Sin(p * Mathf.PI * (0.2f + 2.5f * p * p * p)) * Mathf.Pow(1f - p, 2.2f) + p) * (1f + 1.2f * (1f - p));
		case EaseType.easeInSine:
			return 1f - Mathf.Cos(p * Mathf.PI / 2f);
		case EaseType.easeOutSine:
			return Mathf.Sin(p * Mathf.PI / 2f);
		case EaseType.easeInOutQuad:
			return p < 0.5f ? 2f * p * p : 1f - 2f * q * q;
		case EaseType.easeOutCubic:
			return q * q * q + 1f;
		case EaseType.easeInOutCubic:
			return p < 0.5f ? 4f * p * p * p : 1f + 4f * q * q * q;
		case EaseType.easeInExpo:
			return Mathf.Pow(2f, 10f * q);
		case EaseType.easeOutExpo:
			return 1f - Mathf.Pow(2f, -10f * p);
		case EaseType.easeOutCirc:
			return Mathf.Sqrt(1f - q * q);
		case EaseType.easeOutBack:
			return q * q * (2.70158f * q + 1.70158f) + 1f;
		case EaseType.easeOutElastic:
			return Mathf.Pow(2f, -10f * p) * Mathf.Sin((p - 0.075f) * 2f * Mathf.PI / 0.3f) + 1f;
		default:
			return p;
		}
	}
}
