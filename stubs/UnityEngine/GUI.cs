// Part of the stand-in for the Unity engine: the immediate-mode GUI (nothing is drawn; labels are recorded and controls answer the mouse).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		MiddleLeft = 3,
		MiddleCenter = 4
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public float fixedWidth;
		public float fixedHeight;

		public GUIStyle()
		{
		}
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle box = new GUIStyle();
		public GUIStyle horizontalSlider = new GUIStyle();
		public GUIStyle horizontalSliderThumb = new GUIStyle();

		public GUISkin()
		{
			name = "GameSkin";
			label.name = "label";
			button.name = "button";
			button.alignment = TextAnchor.MiddleCenter;
			box.name = "box";
			box.alignment = TextAnchor.UpperCenter;
			horizontalSlider.name = "horizontalslider";
			horizontalSliderThumb.name = "horizontalsliderthumb";
		}
	}

	// Draws nothing. Label records what it was given in lastLabels; HorizontalSlider answers Input
	// (mouse button 0 or "Fire1", Input.mousePosition) in GUI coordinates: top-left origin,
	// y = Screen.height - mousePosition.y.
	public class GUI
	{
		public class LabelRecord
		{
			public Rect rect;
			public string text;
			public Texture image;
		}

		// The labels drawn, oldest first; kept to the last MaxLabels. The loop may clear it each frame.
		public static List<LabelRecord> lastLabels = new List<LabelRecord>();
		const int MaxLabels = 256;

		static GUISkin s_Skin;
		public static bool enabled = true;
		public static bool changed;

		// Where the current press of the mouse began, and in which frame.
		static int s_PressFrame = -1;
		static bool s_Pressing;
		static Vector2 s_PressStart;

		public static GUISkin skin
		{
			get
			{
				if (s_Skin == null)
					s_Skin = new GUISkin();
				return s_Skin;
			}
			set
			{
				s_Skin = value;
			}
		}

		// Forgets labels and the press (for tests and the loop).
		internal static void Reset()
		{
			lastLabels.Clear();
			s_PressFrame = -1;
			s_Pressing = false;
			changed = false;
		}

		static void Record(Rect position, string text, Texture image)
		{
			if (lastLabels.Count >= MaxLabels)
				lastLabels.RemoveAt(0);
			LabelRecord record = new LabelRecord();
			record.rect = position;
			record.text = text;
			record.image = image;
			lastLabels.Add(record);
		}

		static Vector2 MouseInGui()
		{
			Vector3 mouse = Input.mousePosition;
			return new Vector2(mouse.x, Screen.height - mouse.y);
		}

		static bool Inside(Rect r, Vector2 p)
		{
			return p.x >= r.x && p.x < r.x + r.width && p.y >= r.y && p.y < r.y + r.height;
		}

		static bool Held()
		{
			return Input.GetMouseButton(0) || Input.GetButton("Fire1");
		}

		// A press begins at the first call that sees the button held (or pressed down in a new frame).
		static void TrackPress()
		{
			bool down = Input.GetMouseButtonDown(0) || Input.GetButtonDown("Fire1");
			if (!Held())
				s_Pressing = false;
			else if (!s_Pressing || (down && s_PressFrame != Time.frameCount))
			{
				s_Pressing = true;
				s_PressFrame = Time.frameCount;
				s_PressStart = MouseInGui();
			}
		}

		public static void Label(Rect position, string text)
		{
			Record(position, text, null);
		}

		// While a press that began inside the rect is held, the value follows the mouse's x across the
		// rect (left edge leftValue, right edge rightValue); otherwise value comes back unchanged.
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			TrackPress();
			if (!enabled || !s_Pressing || !Inside(position, s_PressStart) || position.width <= 0)
				return value;
			float t = (MouseInGui().x - position.x) / position.width;
			t = Math.Max(0.0f, Math.Min(1.0f, t));
			float result = leftValue + t * (rightValue - leftValue);
			if (result != value)
				changed = true;
			return result;
		}
	}
}
