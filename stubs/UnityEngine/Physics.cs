// Part of the stand-in for the Unity engine: colliders, rigidbodies, raycasts and trigger messages (Unity 3.x API shape).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's collider, rigidbody, raycast and trigger calls with simple geometry. Each
	/// collider reduces to either a box in its own local space or a world-space capsule (a segment
	/// plus a radius), and raycasts and overlap tests run against those shapes. Physics.Raycast
	/// tries every live collider on the layer mask and keeps the nearest hit. Physics.Simulate, run
	/// once per fixed step, moves every rigidbody, then builds the set of overlapping trigger
	/// pairs. It compares that set with the previous step's to choose Enter, Stay or Exit. The pair
	/// set and gravity are static state that lasts until Reset.
	/// </summary>
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		/// <summary>
		/// Only None and Below exist here; Unity's CollisionFlags also has Sides and Above, and
		/// this stub never reports them.
		/// </summary>
		Below = 4
	}

	/// <summary>
	/// Unlike Unity's RaycastHit, this one has no normal: the normal that the shape raycasts
	/// compute is discarded by Collider.Raycast.
	/// </summary>
	public struct RaycastHit
	{
		Vector3 m_Point;
		float m_Distance;
		Collider m_Collider;

		public Vector3 point
		{
			get { return m_Point; }
			set { m_Point = value; }
		}

		public float distance
		{
			get { return m_Distance; }
			set { m_Distance = value; }
		}

		public Collider collider
		{
			get { return m_Collider; }
			internal set { m_Collider = value; }
		}

		// Unity: the transform of the rigidbody that was hit, else of the collider.
		public Transform transform
		{
			get
			{
				if (m_Collider == null)
				{
					return null;
				}
				Rigidbody body = m_Collider.attachedRigidbody;
				return body != null ? body.transform : m_Collider.transform;
			}
		}

		internal RaycastHit(Collider c, Vector3 p, float d)
		{
			m_Collider = c;
			m_Point = p;
			m_Distance = d;
		}
	}

	public class Collider : Component
	{
		bool m_Enabled = true;
		public bool isTrigger;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		// Rigidbody on this object or the nearest parent, as in Unity.
		public Rigidbody attachedRigidbody
		{
			get
			{
				Transform t = transform;
				while (t != null)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
					{
						return body;
					}
					t = t.parent;
				}
				return null;
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!IsLive())
			{
				return false;
			}
			Vector3 dir = ray.direction;
			float len = dir.magnitude;
			if (len < 1e-12f)
			{
				return false;
			}
			dir = dir / len;
			float t;
			Vector3 normal;
			if (!RaycastShape(ray.origin, dir, out t, out normal) || t > distance)
			{
				return false;
			}
			hitInfo = new RaycastHit(this, ray.origin + dir * t, t);
			return true;
		}

		internal bool IsLive()
		{
			return this != null && m_Enabled && gameObject != null && gameObject.active;
		}

		// Ray (unit dir) against the shape; false when the origin is inside (Unity does not hit from inside).
		internal virtual bool RaycastShape(Vector3 origin, Vector3 dir, out float t, out Vector3 normal)
		{
			Vector3 a, b;
			float r;
			if (GetWorldCapsule(out a, out b, out r))
				return PhysicsMath.RaycastCapsule(a, b, r, origin, dir, out t, out normal);
			Vector3 center, size;
			GetLocalBox(out center, out size);
			return PhysicsMath.RaycastBox(transform, center, size, origin, dir, out t, out normal);
		}

		internal virtual void GetWorldBounds(out Vector3 min, out Vector3 max)
		{
			Vector3 a, b;
			float r;
			if (GetWorldCapsule(out a, out b, out r))
			{
				PhysicsMath.CapsuleBounds(this, out min, out max);
				return;
			}
			Vector3 center, size;
			GetLocalBox(out center, out size);
			PhysicsMath.BoxWorldBounds(transform, center, size, out min, out max);
		}

		// Box shapes (box, mesh) give their local box.
		internal virtual bool GetLocalBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.one;
			return true;
		}

		// Sphere-like shapes (sphere, capsule, character controller) give a world segment and radius.
		internal virtual bool GetWorldCapsule(out Vector3 a, out Vector3 b, out float radius)
		{
			a = b = Vector3.zero;
			radius = 0;
			return false;
		}

		// Unity fits a new collider to the bounds of the object's mesh, if any.
		internal bool GetMeshLocalBounds(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.zero;
			MeshFilter filter = GetComponent<MeshFilter>();
			Mesh mesh = filter != null ? filter.sharedMesh : null;
			return PhysicsMath.MeshLocalBounds(mesh, out center, out size);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void OnAddedInternal()
		{
			base.OnAddedInternal();
			Vector3 c, s;
			if (GetMeshLocalBounds(out c, out s))
			{
				center = c;
				size = s;
			}
		}

		internal override bool GetLocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = size;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override void OnAddedInternal()
		{
			base.OnAddedInternal();
			Vector3 c, s;
			if (GetMeshLocalBounds(out c, out s))
			{
				center = c;
				radius = Math.Max(s.x, Math.Max(s.y, s.z)) * 0.5f;
			}
		}

		internal override bool GetWorldCapsule(out Vector3 a, out Vector3 b, out float r)
		{
			Transform t = transform;
			a = b = t.TransformPoint(center);
			r = radius * PhysicsMath.MaxAbs(t.lossyScale);
			return true;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2.0f;
		// 0 = X, 1 = Y, 2 = Z
		public int direction = 1;

		internal override void OnAddedInternal()
		{
			base.OnAddedInternal();
			Vector3 c, s;
			if (GetMeshLocalBounds(out c, out s))
			{
				center = c;
				height = s.y;
				radius = Math.Max(s.x, s.z) * 0.5f;
			}
		}

		internal override bool GetWorldCapsule(out Vector3 a, out Vector3 b, out float r)
		{
			Transform t = transform;
			Vector3 scale = t.lossyScale;
			int axis = direction < 0 || direction > 2 ? 1 : direction;
			float axisScale = Math.Abs(PhysicsMath.Get(scale, axis));
			float radiusScale = Math.Max(Math.Abs(PhysicsMath.Get(scale, (axis + 1) % 3)), Math.Abs(PhysicsMath.Get(scale, (axis + 2) % 3)));
			r = Math.Abs(radius) * radiusScale;
			float half = Math.Max(height * axisScale * 0.5f - r, 0f);
			Vector3 c = t.TransformPoint(center);
			Vector3 up = t.TransformDirection(PhysicsMath.Axis(axis));
			a = c - up * half;
			b = c + up * half;
			return true;
		}
	}

	// A mesh collider: raycasts hit the mesh triangles (both sides) when the mesh has them;
	// otherwise, and for overlaps, the collider is the mesh's local bounding box (a unit box with no mesh).
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		Mesh GetMesh()
		{
			if (sharedMesh != null)
			{
				return sharedMesh;
			}
			MeshFilter filter = GetComponent<MeshFilter>();
			return filter != null ? filter.sharedMesh : null;
		}

		internal override bool GetLocalBox(out Vector3 c, out Vector3 s)
		{
			if (!PhysicsMath.MeshLocalBounds(GetMesh(), out c, out s))
			{
				c = Vector3.zero;
				s = Vector3.one;
			}
			return true;
		}

		internal override bool RaycastShape(Vector3 origin, Vector3 dir, out float t, out Vector3 normal)
		{
			Mesh mesh = GetMesh();
			Vector3[] verts = mesh != null ? mesh.vertices : null;
			int[] tris = mesh != null ? mesh.triangles : null;
			if (verts == null || verts.Length == 0 || tris == null || tris.Length < 3)
			{
				return base.RaycastShape(origin, dir, out t, out normal);
			}
			return PhysicsMath.RaycastMesh(transform, verts, tris, origin, dir, out t, out normal);
		}
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2.0f;
		public Vector3 center = Vector3.zero;
		public float skinWidth = 0.08f;

		// Moves the transform by motion (no blocking); flags Below when ground lies just under the controller.
		public CollisionFlags Move(Vector3 motion)
		{
			if (!IsLive())
			{
				return CollisionFlags.None;
			}
			Transform t = transform;
			t.position = t.position + motion;
			return CheckGround() ? CollisionFlags.Below : CollisionFlags.None;
		}

		bool CheckGround()
		{
			Vector3 a, b;
			float r;
			GetWorldCapsule(out a, out b, out r);
			Vector3 origin = a;
			float reach = r + skinWidth + 0.01f;
			GameObject self = gameObject;
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = o as Collider;
				if (c == null || c == this || c.isTrigger || c.gameObject == self || !c.IsLive())
				{
					continue;
				}
				float d;
				Vector3 n;
				if (c.RaycastShape(origin, Vector3.down, out d, out n) && d <= reach)
				{
					return true;
				}
			}
			return false;
		}

		// Always upright, as in Unity.
		internal override bool GetWorldCapsule(out Vector3 a, out Vector3 b, out float r)
		{
			Transform t = transform;
			Vector3 scale = t.lossyScale;
			r = Math.Abs(radius) * Math.Max(Math.Abs(scale.x), Math.Abs(scale.z));
			float half = Math.Max(height * Math.Abs(scale.y) * 0.5f - r, 0f);
			Vector3 c = t.TransformPoint(center);
			a = c - Vector3.up * half;
			b = c + Vector3.up * half;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public Vector3 angularVelocity = Vector3.zero;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		public float drag;
		public float angularDrag = 0.05f;
		public float mass = 1.0f;
		Vector3 m_Force = Vector3.zero;
		Vector3 m_Torque = Vector3.zero;

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		// Force and Acceleration act over the next fixed step; Impulse and VelocityChange at once.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic)
			{
				return;
			}
			switch (mode)
			{
				case ForceMode.Force:
					m_Force += force;
					break;
				case ForceMode.Acceleration:
					m_Force += force * SafeMass();
					break;
				case ForceMode.Impulse:
					velocity += force / SafeMass();
					break;
				case ForceMode.VelocityChange:
					velocity += force;
					break;
			}
		}

		float SafeMass()
		{
			return Math.Max(mass, 1e-7f);
		}

		/// <summary>
		/// Unlike Unity, bodies pass through every collider: no contacts are resolved and no
		/// OnCollisionEnter, Stay or Exit messages are ever sent.
		/// </summary>
		internal void Step(float dt)
		{
			if (isKinematic)
			{
				m_Force = Vector3.zero;
				m_Torque = Vector3.zero;
				return;
			}
			Vector3 v = velocity;
			if (useGravity)
			{
				v += Physics.gravity * dt;
			}
			v += m_Force * (dt / SafeMass());
			v *= Math.Clamp(1f - drag * dt, 0f, 1f);
			velocity = v;
			m_Force = Vector3.zero;

			Vector3 w = angularVelocity + m_Torque * (dt / SafeMass());
			w *= Math.Clamp(1f - angularDrag * dt, 0f, 1f);
			m_Torque = Vector3.zero;
			if (freezeRotation)
			{
				w = Vector3.zero;
			}
			angularVelocity = w;

			Transform t = transform;
			t.position = t.position + v * dt;
			float speed = w.magnitude;
			if (speed > 1e-9f)
			{
				t.rotation = Quaternion.AngleAxis(speed * dt * (180f / MathF.PI), w / speed) * t.rotation;
			}
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);
		static List<TriggerPair> s_Pairs = new List<TriggerPair>();
		static HashSet<TriggerPair> s_PairSet = new HashSet<TriggerPair>();

		public static Vector3 gravity
		{
			get { return s_Gravity; }
			set { s_Gravity = value; }
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		static List<Collider> Candidates(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = o as Collider;
				if (c != null && c.IsLive() && (layerMask & (1 << c.gameObject.layer)) != 0)
				{
					list.Add(c);
				}
			}
			return list;
		}

		static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			Ray ray = new Ray(origin, direction);
			foreach (Collider c in Candidates(layerMask))
			{
				RaycastHit hit;
				if (c.Raycast(ray, out hit, distance) && (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		// Called by the player loop after each fixed step's FixedUpdate: moves rigidbodies, then
		// sends OnTriggerEnter / OnTriggerStay / OnTriggerExit.
		internal static void Simulate(float dt)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody body = o as Rigidbody;
				if (body != null)
				{
					body.Step(dt);
				}
			}
			UpdateTriggers();
			ParticleCollisions();
		}

		/// <summary>
		/// Unity's WorldParticleCollider tests each live particle. Here each emitter casts one ray
		/// from its own position along its emit velocity, reaching as far as speed times maxEnergy,
		/// and sends the messages even when no particle exists.
		/// </summary>
		static void ParticleCollisions()
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(WorldParticleCollider)))
			{
				WorldParticleCollider wpc = (WorldParticleCollider)o;
				ParticleEmitter pe = wpc.particleEmitter;
				if (!wpc.sendCollisionMessage || pe == null || !pe.enabled || !pe.emit)
				{
					continue;
				}
				Vector3 v = pe.worldVelocity + wpc.transform.TransformDirection(pe.localVelocity);
				RaycastHit hit;
				if (v.sqrMagnitude > 0f && Cast(wpc.transform.position, v.normalized, out hit, v.magnitude * pe.maxEnergy, wpc.collidesWith))
				{
					wpc.gameObject.SendMessage("OnParticleCollision", hit.collider.gameObject, SendMessageOptions.DontRequireReceiver);
					hit.collider.gameObject.SendMessage("OnParticleCollision", wpc.gameObject, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		// Forgets the trigger pairs (no Exit is sent) and restores the default gravity.
		internal static void Reset()
		{
			s_Pairs = new List<TriggerPair>();
			s_PairSet = new HashSet<TriggerPair>();
			s_Gravity = new Vector3(0f, -9.81f, 0f);
		}

		static void UpdateTriggers()
		{
			List<Collider> cs = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = o as Collider;
				if (c != null && c.IsLive())
				{
					cs.Add(c);
				}
			}
			int n = cs.Count;
			Vector3[] mins = new Vector3[n];
			Vector3[] maxs = new Vector3[n];
			Rigidbody[] bodies = new Rigidbody[n];
			bool[] moving = new bool[n];
			for (int i = 0; i < n; i++)
			{
				Collider c = cs[i];
				c.GetWorldBounds(out mins[i], out maxs[i]);
				bodies[i] = c.attachedRigidbody;
				moving[i] = bodies[i] != null || c is CharacterController || c.GetComponent<CharacterController>() != null;
			}

			List<TriggerPair> now = new List<TriggerPair>();
			HashSet<TriggerPair> nowSet = new HashSet<TriggerPair>();
			for (int i = 0; i < n; i++)
			{
				for (int j = i + 1; j < n; j++)
				{
					Collider a = cs[i];
					Collider b = cs[j];
					if (!a.isTrigger && !b.isTrigger)
					{
						continue;
					}
					if (!moving[i] && !moving[j])
					{
						continue;
					}
					if (a.gameObject == b.gameObject || (bodies[i] != null && bodies[i] == bodies[j]))
					{
						continue;
					}
					if (!PhysicsMath.BoxesOverlap(mins[i], maxs[i], mins[j], maxs[j]) || !PhysicsMath.Overlap(a, b))
					{
						continue;
					}
					TriggerPair pair = new TriggerPair(a, b);
					if (nowSet.Add(pair))
					{
						now.Add(pair);
					}
				}
			}

			List<TriggerPair> old = s_Pairs;
			HashSet<TriggerPair> oldSet = s_PairSet;
			s_Pairs = now;
			s_PairSet = nowSet;
			foreach (TriggerPair pair in old)
			{
				if (!nowSet.Contains(pair))
				{
					Send(pair.a, "OnTriggerExit", pair.b);
					Send(pair.b, "OnTriggerExit", pair.a);
				}
			}
			foreach (TriggerPair pair in now)
			{
				string message = oldSet.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
				Send(pair.a, message, pair.b);
				Send(pair.b, message, pair.a);
			}
		}

		// To the collider's object, and to its rigidbody's object when that is another one.
		static void Send(Collider self, string message, Collider other)
		{
			GameObject go = self.gameObject;
			if (go != null && go.active)
			{
				go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			}
			if (self == null)
			{
				return;
			}
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != go && body.gameObject.active)
			{
				body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			}
		}

		struct TriggerPair : IEquatable<TriggerPair>
		{
			public readonly Collider a;
			public readonly Collider b;

			public TriggerPair(Collider a, Collider b)
			{
				this.a = a;
				this.b = b;
			}

			public bool Equals(TriggerPair other)
			{
				return (ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b)) || (ReferenceEquals(a, other.b) && ReferenceEquals(b, other.a));
			}

			public override bool Equals(object obj)
			{
				return obj is TriggerPair && Equals((TriggerPair)obj);
			}

			public override int GetHashCode()
			{
				return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
			}
		}
	}

	// Geometry helpers for the colliders (world units; ray directions are unit length).
	static class PhysicsMath
	{
		public static float Get(Vector3 v, int i)
		{
			return i == 0 ? v.x : (i == 1 ? v.y : v.z);
		}

		public static Vector3 Axis(int i)
		{
			return i == 0 ? new Vector3(1, 0, 0) : (i == 1 ? new Vector3(0, 1, 0) : new Vector3(0, 0, 1));
		}

		public static float MaxAbs(Vector3 v)
		{
			return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z)));
		}

		static float Dot(Vector3 a, Vector3 b)
		{
			return Vector3.Dot(a, b);
		}

		static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return Vector3.Cross(a, b);
		}

		static Vector3 Normalized(Vector3 v)
		{
			float m = MathF.Sqrt(Dot(v, v));
			return m > 1e-12f ? v / m : Vector3.zero;
		}

		public static bool BoxesOverlap(Vector3 minA, Vector3 maxA, Vector3 minB, Vector3 maxB)
		{
			return minA.x <= maxB.x && maxA.x >= minB.x && minA.y <= maxB.y && maxA.y >= minB.y && minA.z <= maxB.z && maxA.z >= minB.z;
		}

		public static bool MeshLocalBounds(Mesh mesh, out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.zero;
			Vector3[] verts = mesh != null ? mesh.vertices : null;
			if (verts == null || verts.Length == 0)
			{
				return false;
			}
			Vector3 min = verts[0];
			Vector3 max = verts[0];
			foreach (Vector3 v in verts)
			{
				min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
				max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
			}
			center = (min + max) * 0.5f;
			size = max - min;
			return true;
		}

		public static void BoxWorldBounds(Transform t, Vector3 center, Vector3 size, out Vector3 min, out Vector3 max)
		{
			Vector3 h = size * 0.5f;
			min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			max = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z);
				Vector3 w = t.TransformPoint(center + corner);
				min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
				max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
			}
		}

		public static void CapsuleBounds(Collider c, out Vector3 min, out Vector3 max)
		{
			Vector3 a, b;
			float r;
			c.GetWorldCapsule(out a, out b, out r);
			Vector3 rr = new Vector3(r, r, r);
			min = new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)) - rr;
			max = new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)) + rr;
		}

		// Local ray through the transform: a local point o + t*d is the world point origin + t*dir,
		// so t stays a world distance even with scale.
		static void LocalRay(Transform tr, Vector3 origin, Vector3 dir, out Vector3 o, out Vector3 d)
		{
			o = tr.InverseTransformPoint(origin);
			d = tr.InverseTransformPoint(origin + dir) - o;
		}

		// A local normal to world: the inverse transpose of the local-to-world map.
		static Vector3 WorldNormal(Transform tr, Vector3 n)
		{
			Vector3 i0 = tr.InverseTransformPoint(Vector3.zero);
			Vector3 ix = tr.InverseTransformPoint(new Vector3(1, 0, 0)) - i0;
			Vector3 iy = tr.InverseTransformPoint(new Vector3(0, 1, 0)) - i0;
			Vector3 iz = tr.InverseTransformPoint(new Vector3(0, 0, 1)) - i0;
			return Normalized(new Vector3(Dot(n, ix), Dot(n, iy), Dot(n, iz)));
		}

		// Oriented box: slab test in the box's local space.
		public static bool RaycastBox(Transform tr, Vector3 center, Vector3 size, Vector3 origin, Vector3 dir, out float t, out Vector3 normal)
		{
			t = 0;
			normal = Vector3.zero;
			Vector3 o, d;
			LocalRay(tr, origin, dir, out o, out d);
			o = o - center;
			float tmin = float.NegativeInfinity;
			float tmax = float.PositiveInfinity;
			int axis = -1;
			float sign = 0;
			for (int i = 0; i < 3; i++)
			{
				float h = Math.Abs(Get(size, i)) * 0.5f;
				float oi = Get(o, i);
				float di = Get(d, i);
				if (Math.Abs(di) < 1e-12f)
				{
					if (oi < -h || oi > h)
					{
						return false;
					}
					continue;
				}
				float t1 = (-h - oi) / di;
				float t2 = (h - oi) / di;
				float s = -1;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
					s = 1;
				}
				if (t1 > tmin)
				{
					tmin = t1;
					axis = i;
					sign = s;
				}
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax)
				{
					return false;
				}
			}
			if (axis < 0 || tmin < 0)
			{
				return false;
			}
			t = tmin;
			normal = WorldNormal(tr, Axis(axis) * sign);
			return true;
		}

		// Ray against a sphere-swept segment (a sphere when a == b).
		public static bool RaycastCapsule(Vector3 a, Vector3 b, float r, Vector3 origin, Vector3 dir, out float t, out Vector3 normal)
		{
			t = 0;
			normal = Vector3.zero;
			if ((origin - ClosestOnSegment(a, b, origin)).sqrMagnitude <= r * r)
			{
				return false;
			}
			float best = float.PositiveInfinity;
			Vector3 ab = b - a;
			float abab = Dot(ab, ab);
			if (abab > 1e-12f)
			{
				Vector3 m = origin - a;
				Vector3 dd = dir - ab * (Dot(dir, ab) / abab);
				Vector3 mm = m - ab * (Dot(m, ab) / abab);
				float qa = Dot(dd, dd);
				float qb = 2f * Dot(dd, mm);
				float qc = Dot(mm, mm) - r * r;
				float disc = qb * qb - 4f * qa * qc;
				if (qa > 1e-12f && disc >= 0)
				{
					float tc = (-qb - MathF.Sqrt(disc)) / (2f * qa);
					float s = Dot(origin + dir * tc - a, ab) / abab;
					if (tc >= 0 && s >= 0 && s <= 1)
					{
						best = tc;
					}
				}
			}
			float ts;
			if (RaySphere(a, r, origin, dir, out ts) && ts < best)
			{
				best = ts;
			}
			if (abab > 1e-12f && RaySphere(b, r, origin, dir, out ts) && ts < best)
			{
				best = ts;
			}
			if (float.IsPositiveInfinity(best))
			{
				return false;
			}
			t = best;
			Vector3 p = origin + dir * t;
			normal = Normalized(p - ClosestOnSegment(a, b, p));
			return true;
		}

		static bool RaySphere(Vector3 c, float r, Vector3 origin, Vector3 dir, out float t)
		{
			t = 0;
			Vector3 m = origin - c;
			float b = Dot(m, dir);
			float cc = Dot(m, m) - r * r;
			float disc = b * b - cc;
			if (disc < 0)
			{
				return false;
			}
			t = -b - MathF.Sqrt(disc);
			return t >= 0;
		}

		// Both faces of every triangle, in the mesh's local space.
		public static bool RaycastMesh(Transform tr, Vector3[] verts, int[] tris, Vector3 origin, Vector3 dir, out float t, out Vector3 normal)
		{
			t = 0;
			normal = Vector3.zero;
			Vector3 o, d;
			LocalRay(tr, origin, dir, out o, out d);
			float best = float.PositiveInfinity;
			Vector3 bestNormal = Vector3.zero;
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				int i0 = tris[i], i1 = tris[i + 1], i2 = tris[i + 2];
				if (i0 < 0 || i1 < 0 || i2 < 0 || i0 >= verts.Length || i1 >= verts.Length || i2 >= verts.Length)
				{
					continue;
				}
				Vector3 v0 = verts[i0];
				Vector3 e1 = verts[i1] - v0;
				Vector3 e2 = verts[i2] - v0;
				Vector3 p = Cross(d, e2);
				float det = Dot(e1, p);
				if (Math.Abs(det) < 1e-12f)
				{
					continue;
				}
				float inv = 1f / det;
				Vector3 s = o - v0;
				float u = Dot(s, p) * inv;
				if (u < 0 || u > 1)
				{
					continue;
				}
				Vector3 q = Cross(s, e1);
				float v = Dot(d, q) * inv;
				if (v < 0 || u + v > 1)
				{
					continue;
				}
				float th = Dot(e2, q) * inv;
				if (th >= 0 && th < best)
				{
					best = th;
					Vector3 n = Cross(e1, e2);
					bestNormal = Dot(n, d) > 0 ? n * -1f : n;
				}
			}
			if (float.IsPositiveInfinity(best))
			{
				return false;
			}
			t = best;
			normal = WorldNormal(tr, bestNormal);
			return true;
		}

		public static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float abab = Dot(ab, ab);
			if (abab < 1e-12f)
			{
				return a;
			}
			float s = Math.Clamp(Dot(p - a, ab) / abab, 0f, 1f);
			return a + ab * s;
		}

		// Closest point of a collider's box (oriented, in its local space) to a world point.
		static Vector3 ClosestOnBox(Collider c, Vector3 p)
		{
			Vector3 center, size;
			c.GetLocalBox(out center, out size);
			Transform tr = c.transform;
			Vector3 l = tr.InverseTransformPoint(p) - center;
			Vector3 h = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) * 0.5f;
			l = new Vector3(Math.Clamp(l.x, -h.x, h.x), Math.Clamp(l.y, -h.y, h.y), Math.Clamp(l.z, -h.z, h.z));
			return tr.TransformPoint(center + l);
		}

		// Sphere-like pairs exactly; sphere-like against a box by alternating closest points;
		// two boxes by their world bounds (the caller has already checked those).
		public static bool Overlap(Collider x, Collider y)
		{
			Vector3 a1, b1, a2, b2;
			float r1, r2;
			bool capX = x.GetWorldCapsule(out a1, out b1, out r1);
			bool capY = y.GetWorldCapsule(out a2, out b2, out r2);
			if (capX && capY)
			{
				float rr = r1 + r2;
				return SegmentSegmentDistanceSq(a1, b1, a2, b2) <= rr * rr;
			}
			if (!capX && !capY)
			{
				return true;
			}
			Collider box = capX ? y : x;
			Vector3 a = capX ? a1 : a2;
			Vector3 b = capX ? b1 : b2;
			float r = capX ? r1 : r2;
			Vector3 onSeg = ClosestOnSegment(a, b, box.transform.position);
			Vector3 onBox = ClosestOnBox(box, onSeg);
			for (int i = 0; i < 6; i++)
			{
				onSeg = ClosestOnSegment(a, b, onBox);
				onBox = ClosestOnBox(box, onSeg);
			}
			return (onSeg - onBox).sqrMagnitude <= r * r;
		}

		// Squared distance between segments p1q1 and p2q2 (Ericson, Real-Time Collision Detection 5.1.9).
		static float SegmentSegmentDistanceSq(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2)
		{
			Vector3 d1 = q1 - p1;
			Vector3 d2 = q2 - p2;
			Vector3 r = p1 - p2;
			float a = Dot(d1, d1);
			float e = Dot(d2, d2);
			float f = Dot(d2, r);
			float s, t;
			const float eps = 1e-12f;
			if (a <= eps && e <= eps)
			{
				return Dot(r, r);
			}
			if (a <= eps)
			{
				s = 0;
				t = Math.Clamp(f / e, 0f, 1f);
			}
			else
			{
				float c = Dot(d1, r);
				if (e <= eps)
				{
					t = 0;
					s = Math.Clamp(-c / a, 0f, 1f);
				}
				else
				{
					float b = Dot(d1, d2);
					float denom = a * e - b * b;
					s = denom > eps ? Math.Clamp((b * f - c * e) / denom, 0f, 1f) : 0f;
					t = (b * s + f) / e;
					if (t < 0)
					{
						t = 0;
						s = Math.Clamp(-c / a, 0f, 1f);
					}
					else if (t > 1)
					{
						t = 1;
						s = Math.Clamp((b - c) / a, 0f, 1f);
					}
				}
			}
			Vector3 diff = (p1 + d1 * s) - (p2 + d2 * t);
			return Dot(diff, diff);
		}
	}
}
