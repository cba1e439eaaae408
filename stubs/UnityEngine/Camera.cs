// Part of the stand-in for the Unity engine: Camera, its projection (perspective and orthographic) and screen/world mapping. No rendering.
using System;

namespace UnityEngine
{
	// Looks along +Z of its transform; screen origin bottom-left, pixels 0..Screen.width / Screen.height;
	// viewport 0..1 over the camera's rect.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		float m_Aspect = -1f;

		// First enabled camera tagged "MainCamera" on an active game object.
		public static Camera main
		{
			get
			{
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera")
					{
						return c;
					}
				}
				return null;
			}
		}

		public static Camera mainCamera
		{
			get { return main; }
		}

		// Unity 3 alias of farClipPlane.
		public float far
		{
			get { return farClipPlane; }
			set { farClipPlane = value; }
		}

		// Width over height of the camera's pixel rect, unless set.
		public float aspect
		{
			get
			{
				if (m_Aspect > 0f)
				{
					return m_Aspect;
				}
				float h = pixelHeight;
				return h > 0f ? pixelWidth / h : 1f;
			}
			set { m_Aspect = value; }
		}

		public Rect pixelRect
		{
			get
			{
				float w = Screen.width;
				float h = Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
			set
			{
				float w = Screen.width;
				float h = Screen.height;
				rect = new Rect(w > 0 ? value.x / w : 0f, h > 0 ? value.y / h : 0f, w > 0 ? value.width / w : 0f, h > 0 ? value.height / h : 0f);
			}
		}

		public float pixelWidth
		{
			get { return rect.width * Screen.width; }
		}

		public float pixelHeight
		{
			get { return rect.height * Screen.height; }
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f, p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		// z of the result is the distance in front of the camera along its view axis.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = ToCamera(position);
			float hx, hy;
			HalfExtents(c.z, out hx, out hy);
			return new Vector3(0.5f + 0.5f * c.x / hx, 0.5f + 0.5f * c.y / hy, c.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		// z of the argument is the distance in front of the camera along its view axis.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hx, hy;
			HalfExtents(position.z, out hx, out hy);
			return FromCamera(new Vector3((position.x * 2f - 1f) * hx, (position.y * 2f - 1f) * hy, position.z));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		// The ray starts on the near plane.
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 start = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic)
			{
				return new Ray(start, transform.rotation * Vector3.forward);
			}
			return new Ray(start, start - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}

		// Half width and half height of the view at distance z (in camera space).
		void HalfExtents(float z, out float hx, out float hy)
		{
			if (orthographic)
			{
				hy = orthographicSize;
			}
			else
			{
				hy = z * MathF.Tan(fieldOfView * 0.5f * MathF.PI / 180f);
			}
			hx = hy * aspect;
		}

		Vector3 ToCamera(Vector3 world)
		{
			Transform t = transform;
			return Quaternion.Inverse(t.rotation) * (world - t.position);
		}

		Vector3 FromCamera(Vector3 local)
		{
			Transform t = transform;
			return t.position + t.rotation * local;
		}
	}
}
