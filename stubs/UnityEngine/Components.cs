// Stand-in for UnityEngine's rendering, camera, audio, asset and physics components (no Unity here: nothing is drawn or heard).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// ---------------------------------------------------------------- rendering

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
	}

	public class GUILayoutOption
	{
	}

	public static class GUILayout
	{
		/// <summary>Nothing is drawn.</summary>
		public static void Label(string text, params GUILayoutOption[] options) { }
	}

	public class GUILayer : Behaviour
	{
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		private Rect m_rect = new Rect(0f, 0f, 1f, 1f);

		/// <summary>Normalized viewport rectangle; clamped to 0..1 when set, as Unity does.</summary>
		public Rect rect
		{
			get { return m_rect; }
			set
			{
				float x0 = Mathf.Clamp01(value.xMin), y0 = Mathf.Clamp01(value.yMin);
				float x1 = Mathf.Clamp01(value.xMax), y1 = Mathf.Clamp01(value.yMax);
				m_rect = new Rect(x0, y0, Math.Max(0f, x1 - x0), Math.Max(0f, y1 - y0));
			}
		}

		/// <summary>The viewport in screen pixels (origin bottom-left).</summary>
		public Rect pixelRect
		{
			get
			{
				float w = Screen.width, h = Screen.height;
				return new Rect(m_rect.x * w, m_rect.y * h, m_rect.width * w, m_rect.height * h);
			}
		}
		public float aspect
		{
			get
			{
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
		}

		/// <summary>Every enabled camera on an active object, in scene order.</summary>
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Camera c in SceneQuery.All<Camera>()) {
					if (c.enabled) list.Add(c);
				}
				return list.ToArray();
			}
		}

		/// <summary>The first enabled camera whose object is tagged "MainCamera"; null when none is (as in Unity).</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras) {
					if (c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		// Half extents of the view at distance z (orthographic: independent of z).
		private void HalfView(float z, out float hw, out float hh)
		{
			if (orthographic) {
				hh = orthographicSize;
			} else {
				hh = z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
			}
			hw = hh * aspect;
		}

		/// <summary>World point to screen pixels (origin bottom-left); z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hw, hh;
			HalfView(v.z, out hw, out hh);
			Rect p = pixelRect;
			float nx = hw != 0f ? v.x / hw : 0f, ny = hh != 0f ? v.y / hh : 0f;
			return new Vector3(p.x + (nx + 1f) * 0.5f * p.width, p.y + (ny + 1f) * 0.5f * p.height, v.z);
		}

		/// <summary>Screen pixels (z = distance in front of the camera) to a world point.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = pixelRect;
			float hw, hh;
			HalfView(position.z, out hw, out hh);
			float nx = p.width > 0f ? (position.x - p.x) / p.width * 2f - 1f : 0f;
			float ny = p.height > 0f ? (position.y - p.y) / p.height * 2f - 1f : 0f;
			Vector3 v = new Vector3(nx * hw, ny * hh, position.z);
			return transform.position + transform.rotation * v;
		}
	}

	// ---------------------------------------------------------------- audio

	public class AudioClip : Object
	{
		/// <summary>Length in seconds.</summary>
		public float length;
	}

	public class AudioListener : Behaviour
	{
	}

	/// <summary>Holds its settings and tracks whether a clip would still be playing; makes no sound.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public int priority = 128;
		public float pan;
		public float panLevel = 1f;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		private AudioClip m_clip;
		private bool m_playing;
		private float m_startTime;

		/// <summary>Setting the clip stops what is playing, as in Unity.</summary>
		public AudioClip clip
		{
			get { return m_clip; }
			set { m_clip = value; m_playing = false; }
		}

		/// <summary>True after Play of a clip until Stop, or, unless looping, until the clip's length (scaled by pitch) has passed.
		/// Audio time is real time (Time.realtimeSinceStartup), so a paused game (timeScale 0) does not hold sounds.</summary>
		public bool isPlaying
		{
			get
			{
				if (!m_playing || m_clip == null) return false;
				if (loop) return true;
				float speed = Math.Abs(pitch) > 1e-4f ? Math.Abs(pitch) : 1e-4f;
				return Time.realtimeSinceStartup - m_startTime < m_clip.length / speed;
			}
		}

		public void Play()
		{
			if (m_clip == null) return;
			m_playing = true;
			m_startTime = Time.realtimeSinceStartup;
		}

		public void Stop() { m_playing = false; }

		/// <summary>Fire and forget: does not change isPlaying.</summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	// ---------------------------------------------------------------- assets

	public class AssetBundle : Object
	{
		/// <summary>No bundles exist here.</summary>
		public Object Load(string name, Type type) { return null; }
	}

	public class AsyncOperation
	{
	}

	// ---------------------------------------------------------------- physics

	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f;
		public float staticFriction = 0.6f;
		public float bounciness;
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Vector3 size { get { return extents * 2f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Intersects(Bounds o)
		{
			Vector3 a = min, b = max, c = o.min, d = o.max;
			return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
		}
	}

	/// <summary>Every shape is treated as the world-space axis-aligned box around it.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material;

		/// <summary>The Rigidbody on this object or the nearest ancestor.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		/// <summary>World axis-aligned bounds.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 c, s, position, scale;
				Quaternion q;
				LocalBox(out c, out s);
				WorldPose(transform, out position, out q, out scale);
				Vector3 sc = Vector3.Scale(c, scale);
				Vector3 h = Vector3.Scale(s, scale) * 0.5f;
				h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
				Bounds b = new Bounds();
				if (q.x == 0f && q.y == 0f && q.z == 0f) {
					b.center = position + sc;
					b.extents = h;
					return b;
				}
				// Extents of the rotated box: |R| times the half size.
				float xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z, xy = q.x * q.y, xz = q.x * q.z, yz = q.y * q.z;
				float wx = q.w * q.x, wy = q.w * q.y, wz = q.w * q.z;
				float m00 = 1f - 2f * (yy + zz), m01 = 2f * (xy - wz), m02 = 2f * (xz + wy);
				float m10 = 2f * (xy + wz), m11 = 1f - 2f * (xx + zz), m12 = 2f * (yz - wx);
				float m20 = 2f * (xz - wy), m21 = 2f * (yz + wx), m22 = 1f - 2f * (xx + yy);
				b.center = position + new Vector3(m00 * sc.x + m01 * sc.y + m02 * sc.z, m10 * sc.x + m11 * sc.y + m12 * sc.z, m20 * sc.x + m21 * sc.y + m22 * sc.z);
				b.extents = new Vector3(
					Math.Abs(m00) * h.x + Math.Abs(m01) * h.y + Math.Abs(m02) * h.z,
					Math.Abs(m10) * h.x + Math.Abs(m11) * h.y + Math.Abs(m12) * h.z,
					Math.Abs(m20) * h.x + Math.Abs(m21) * h.y + Math.Abs(m22) * h.z);
				return b;
			}
		}

		/// <summary>
		/// The world position, rotation and scale of t, composed as Transform does (scale, then
		/// rotate, then translate) in one walk up the parents.
		/// </summary>
		private static void WorldPose(Transform t, out Vector3 position, out Quaternion rotation, out Vector3 scale)
		{
			if (t.m_parent == null) {
				position = t.m_localPosition;
				rotation = t.m_localRotation;
				scale = t.m_localScale;
				return;
			}
			WorldPose(t.m_parent, out position, out rotation, out scale);
			position = position + rotation * Vector3.Scale(scale, t.m_localPosition);
			rotation = rotation * t.m_localRotation;
			scale = Vector3.Scale(scale, t.m_localScale);
		}

		/// <summary>The shape's box in local space (centre and size).</summary>
		internal virtual void LocalBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.one;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			// A sphere scales with the largest axis of the scale.
			Vector3 ls = transform.lossyScale;
			float m = Math.Max(Math.Abs(ls.x), Math.Max(Math.Abs(ls.y), Math.Abs(ls.z)));
			c = center;
			s = new Vector3(ls.x != 0f ? 2f * radius * m / Math.Abs(ls.x) : 0f,
				ls.y != 0f ? 2f * radius * m / Math.Abs(ls.y) : 0f,
				ls.z != 0f ? 2f * radius * m / Math.Abs(ls.z) : 0f);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>Axis of the height: 0 = X, 1 = Y, 2 = Z.</summary>
		public int direction = 1;

		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			float d = 2f * radius, h = Math.Max(height, d);
			c = center;
			s = new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
		}
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5,
	}

	public enum CollisionDetectionMode
	{
		Discrete = 0,
		ContinuousDynamic = 2,
	}

	/// <summary>A point mass moved by Physics.Simulate: gravity, drag, forces, constraints, pushed out of solid colliders.
	/// Rotation is not simulated (angularVelocity is only held).</summary>
	public class Rigidbody : Component
	{
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public CollisionDetectionMode collisionDetectionMode;
		public float drag;
		public float mass = 1f;
		private Vector3 m_velocity;
		internal Vector3 pendingDeltaV;		// impulses and velocity changes, applied at the next step
		internal Vector3 pendingAccel;		// forces and accelerations, applied over the next step
		internal bool sleeping;

		public Vector3 velocity
		{
			get { return m_velocity; }
			set { m_velocity = value; sleeping = false; }
		}

		/// <summary>Forces act at the next physics step, as in Unity; ignored on a kinematic body.</summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			float m = mass > 0f ? mass : 1f;
			switch (mode) {
			case ForceMode.Force: pendingAccel += force / m; break;
			case ForceMode.Acceleration: pendingAccel += force; break;
			case ForceMode.Impulse: pendingDeltaV += force / m; break;
			case ForceMode.VelocityChange: pendingDeltaV += force; break;
			}
			sleeping = false;
		}
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }

		public void WakeUp() { sleeping = false; }
	}

	public struct RaycastHit
	{
		internal Vector3 m_point;
		internal Collider m_collider;

		public Vector3 point { get { return m_point; } }
		public Collider collider { get { return m_collider; } }
	}

	public struct ContactPoint
	{
		internal Vector3 m_point;

		public Vector3 point { get { return m_point; } }
	}

	/// <summary>What OnCollisionEnter/Stay/Exit receive: the other collider and where they touch.</summary>
	public class Collision
	{
		internal Collider m_collider;
		internal Rigidbody m_rigidbody;
		internal ContactPoint[] m_contacts = new ContactPoint[0];

		public Collider collider { get { return m_collider; } }
		/// <summary>The other Rigidbody's object if it has one, else the other collider's object (as in Unity).</summary>
		public GameObject gameObject { get { return m_rigidbody != null ? m_rigidbody.gameObject : m_collider.gameObject; } }
		public ContactPoint[] contacts { get { return m_contacts; } }
	}

	/// <summary>Walks the live scene (Host.Roots) for components of a type on active objects.</summary>
	internal static class SceneQuery
	{
		public static List<T> All<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject root in Host.Roots) Walk(root, list);
			return list;
		}

		private static void Walk<T>(GameObject g, List<T> list) where T : Component
		{
			if (g.m_destroyed || !g.m_activeSelf) return;
			foreach (Component c in g.m_components) {
				T t = c as T;
				if (t != null && !c.m_destroyed) list.Add(t);
			}
			foreach (Transform child in g.transform.m_children) Walk(child.m_gameObject, list);
		}
	}

	/// <summary>A plain physics stand-in (no PhysX): shapes are world axis-aligned boxes.</summary>
	public static class Physics
	{
		public const float DefaultFriction = 0.6f;
		/// <summary>Shapes closer than this count as touching.</summary>
		private const float ContactSkin = 1e-3f;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		private static readonly HashSet<Pair> s_ignored = new HashSet<Pair>();
		private static Dictionary<Pair, Contact> s_contacts = new Dictionary<Pair, Contact>();

		// ------------------------------------------------ queries

		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if ((object)collider1 == null || (object)collider2 == null) return;
			Pair p = new Pair(collider1, collider2);
			if (ignore) s_ignored.Add(p);
			else s_ignored.Remove(p);
		}

		/// <summary>The nearest enabled, solid (non-trigger) collider on an active object whose layer is in layerMask.
		/// As in Unity, a collider the ray starts inside is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude < 1e-10f) return false;
			bool found = false;
			float best = distance;
			foreach (Collider c in LiveColliders()) {
				if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float t;
				if (RayBox(origin, dir, b.min, b.max, out t) && t <= best) {
					best = t;
					found = true;
					hitInfo.m_point = origin + dir * t;
					hitInfo.m_collider = c;
				}
			}
			return found;
		}

		// Slab test; false when the origin is inside the box or the box is behind.
		private static bool RayBox(Vector3 o, Vector3 d, Vector3 lo, Vector3 hi, out float tHit)
		{
			tHit = 0f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(d[i]) < 1e-12f) {
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmin < 0f || tmax < 0f) return false;
			tHit = tmin;
			return true;
		}

		// Enabled colliders on active objects in the live scene.
		private static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in SceneQuery.All<Collider>()) {
				if (c.enabled) list.Add(c);
			}
			return list;
		}

		// ------------------------------------------------ simulation

		private class Shape
		{
			public Collider collider;
			public Rigidbody body;
			public Bounds bounds;
		}

		private class Contact
		{
			public Collider a, b;
			public bool trigger;
			public Vector3 point, normal;	// normal points from b towards a
		}

		/// <summary>One physics step, run by the engine once per frame before Update: moves non-kinematic bodies,
		/// pushes them out of solid colliders, then sends OnCollision*/OnTrigger* Enter/Stay/Exit.</summary>
		public static void Simulate(float deltaTime)
		{
			s_ignored.RemoveWhere(p => p.Dead);
			List<Shape> shapes = new List<Shape>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (Collider c in LiveColliders()) {
				Shape s = new Shape();
				s.collider = c;
				s.body = c.attachedRigidbody;
				s.bounds = c.bounds;
				shapes.Add(s);
			}
			bodies.AddRange(SceneQuery.All<Rigidbody>());

			if (deltaTime > 0f) {
				foreach (Rigidbody r in bodies) Step(r, shapes, deltaTime);
			}

			Dictionary<Pair, Contact> now = FindContacts(shapes);
			SendMessages(s_contacts, now);
			s_contacts = now;
		}

		private static void Step(Rigidbody r, List<Shape> shapes, float dt)
		{
			if (r.isKinematic) {
				r.pendingAccel = Vector3.zero;
				r.pendingDeltaV = Vector3.zero;
				return;
			}
			if (r.sleeping) return;
			Vector3 v = r.velocity + r.pendingDeltaV + r.pendingAccel * dt;
			r.pendingAccel = Vector3.zero;
			r.pendingDeltaV = Vector3.zero;
			if (r.useGravity) v += gravity * dt;
			if (r.drag > 0f) v *= Math.Max(0f, 1f - r.drag * dt);
			RigidbodyConstraints k = r.constraints;
			if ((k & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((k & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((k & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;

			List<Shape> mine = new List<Shape>();
			float minExtent = float.MaxValue;
			foreach (Shape s in shapes) {
				if (ReferenceEquals(s.body, r) && !s.collider.isTrigger) {
					mine.Add(s);
					Vector3 e = s.bounds.extents;
					minExtent = Math.Min(minExtent, Math.Min(e.x, Math.Min(e.y, e.z)));
				}
			}
			// Sub-steps so that no step moves a body more than half its smallest extent (no tunnelling).
			int n = 1;
			float travel = v.magnitude * dt;
			if (mine.Count > 0 && minExtent > 1e-4f) n = Math.Min(16, Math.Max(1, (int)Math.Ceiling(travel / (minExtent * 0.5f))));
			float h = dt / n;
			for (int i = 0; i < n; i++) {
				Move(r, mine, v * h);
				foreach (Shape body in mine) {
					foreach (Shape other in shapes) {
						if (other.collider.isTrigger || ReferenceEquals(other.body, r) || !body.bounds.Intersects(other.bounds)) continue;
						if (s_ignored.Contains(new Pair(body.collider, other.collider))) continue;
						Resolve(r, mine, body, other, ref v, k);
					}
				}
			}
			r.velocity = v;
		}

		private static void Move(Rigidbody r, List<Shape> mine, Vector3 delta)
		{
			if (delta.sqrMagnitude == 0f) return;
			r.transform.position = r.transform.position + delta;
			foreach (Shape s in mine) s.bounds.center += delta;
		}

		// Pushes the body out of one overlapping solid collider along the axis of least penetration.
		private static void Resolve(Rigidbody r, List<Shape> mine, Shape body, Shape other, ref Vector3 v, RigidbodyConstraints k)
		{
			Vector3 a0 = body.bounds.min, a1 = body.bounds.max, b0 = other.bounds.min, b1 = other.bounds.max;
			int axis = -1;
			float pen = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				float o = Math.Min(a1[i], b1[i]) - Math.Max(a0[i], b0[i]);
				if (o <= 0f) return;
				if (((int)k & (2 << i)) != 0) continue;	// frozen position axis: cannot be pushed along it
				if (o < pen) { pen = o; axis = i; }
			}
			if (axis < 0) return;
			float sign = body.bounds.center[axis] < other.bounds.center[axis] ? -1f : 1f;
			Vector3 push = Vector3.zero;
			push[axis] = sign * pen;
			Move(r, mine, push);
			if (v[axis] * sign < 0f) {
				float into = Math.Abs(v[axis]);
				float bounce = (Bounciness(body.collider) + Bounciness(other.collider)) * 0.5f;
				v[axis] = -v[axis] * bounce;
				// Sliding friction: the tangential speed loses friction times the speed stopped along the normal.
				float mu = (Friction(body.collider) + Friction(other.collider)) * 0.5f;
				int t1 = (axis + 1) % 3, t2 = (axis + 2) % 3;
				float vt = (float)Math.Sqrt(v[t1] * v[t1] + v[t2] * v[t2]);
				if (vt > 0f) {
					float f = Math.Max(0f, vt - mu * into) / vt;
					v[t1] *= f;
					v[t2] *= f;
				}
			}
		}

		private static float Friction(Collider c) { return c.material != null ? c.material.dynamicFriction : DefaultFriction; }
		private static float Bounciness(Collider c) { return c.material != null ? c.material.bounciness : 0f; }

		// Touching pairs where at least one side has a Rigidbody (a non-kinematic one for solid contacts, as in Unity).
		private static Dictionary<Pair, Contact> FindContacts(List<Shape> shapes)
		{
			Dictionary<Pair, Contact> found = new Dictionary<Pair, Contact>();
			foreach (Shape s in shapes) {
				if (s.body == null) continue;
				s.bounds = s.collider.bounds;
			}
			for (int i = 0; i < shapes.Count; i++) {
				Shape a = shapes[i];
				if (a.body == null) continue;
				for (int j = 0; j < shapes.Count; j++) {
					Shape b = shapes[j];
					if (i == j || ReferenceEquals(a.body, b.body)) continue;
					if (b.body != null && j < i) continue;	// body-body pairs once
					bool trigger = a.collider.isTrigger || b.collider.isTrigger;
					if (!trigger && a.body.isKinematic && (b.body == null || b.body.isKinematic)) continue;
					Contact c = Touch(a, b, trigger);
					if (c == null) continue;
					Pair p = new Pair(a.collider, b.collider);
					if (!s_ignored.Contains(p) && !found.ContainsKey(p)) found[p] = c;
				}
			}
			return found;
		}

		private static Contact Touch(Shape a, Shape b, bool trigger)
		{
			Vector3 a0 = a.bounds.min, a1 = a.bounds.max, b0 = b.bounds.min, b1 = b.bounds.max;
			int axis = 0;
			float pen = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				float o = Math.Min(a1[i], b1[i]) - Math.Max(a0[i], b0[i]);
				if (o < -ContactSkin || (trigger && o <= 0f)) return null;
				if (o < pen) { pen = o; axis = i; }
			}
			Contact c = new Contact();
			c.a = a.collider;
			c.b = b.collider;
			c.trigger = trigger;
			// The point of b's box nearest to a's centre, put on b's face towards a along the contact axis.
			Vector3 ac = a.bounds.center, p = ac;
			for (int i = 0; i < 3; i++) p[i] = Mathf.Clamp(ac[i], b0[i], b1[i]);
			bool above = ac[axis] >= b.bounds.center[axis];
			p[axis] = above ? b1[axis] : b0[axis];
			c.point = p;
			Vector3 n = Vector3.zero;
			n[axis] = above ? 1f : -1f;
			c.normal = n;
			return c;
		}

		private static void SendMessages(Dictionary<Pair, Contact> before, Dictionary<Pair, Contact> now)
		{
			List<Action> calls = new List<Action>();
			foreach (KeyValuePair<Pair, Contact> e in now) {
				string stage = before.ContainsKey(e.Key) ? "Stay" : "Enter";
				Queue(calls, e.Value, stage);
			}
			foreach (KeyValuePair<Pair, Contact> e in before) {
				// No Exit when a side was destroyed (as in Unity); a disabled or deactivated side gives Exit to the live side.
				if (now.ContainsKey(e.Key) || e.Value.a == null || e.Value.b == null) continue;
				Queue(calls, e.Value, "Exit");
			}
			foreach (Action call in calls) call();
		}

		private static void Queue(List<Action> calls, Contact c, string stage)
		{
			Rigidbody ra = c.a.attachedRigidbody, rb = c.b.attachedRigidbody;
			if (c.trigger) {
				QueueTo(calls, c.a, ra, "OnTrigger" + stage, c.b);
				QueueTo(calls, c.b, rb, "OnTrigger" + stage, c.a);
			} else {
				QueueTo(calls, c.a, ra, "OnCollision" + stage, MakeCollision(c.b, rb, c.point));
				QueueTo(calls, c.b, rb, "OnCollision" + stage, MakeCollision(c.a, ra, c.point));
			}
		}

		private static Collision MakeCollision(Collider other, Rigidbody otherBody, Vector3 point)
		{
			Collision col = new Collision();
			col.m_collider = other;
			col.m_rigidbody = otherBody;
			ContactPoint cp = new ContactPoint();
			cp.m_point = point;
			col.m_contacts = new ContactPoint[] { cp };
			return col;
		}

		// To the collider's object, and to its Rigidbody's object when that is another one.
		private static void QueueTo(List<Action> calls, Collider self, Rigidbody body, string message, object arg)
		{
			GameObject go = self.gameObject;
			calls.Add(delegate {
				if (go != null && go.activeInHierarchy) go.SendMessage(message, arg);
			});
			if (body != null && body.gameObject != go) {
				GameObject bgo = body.gameObject;
				calls.Add(delegate {
					if (bgo != null && bgo.activeInHierarchy) bgo.SendMessage(message, arg);
				});
			}
		}

		/// <summary>An unordered pair of colliders, compared by reference.</summary>
		private struct Pair : IEquatable<Pair>
		{
			private readonly Collider m_a, m_b;

			public Pair(Collider a, Collider b) { m_a = a; m_b = b; }

			/// <summary>A side was destroyed.</summary>
			public bool Dead { get { return m_a == null || m_b == null; } }

			public bool Equals(Pair o)
			{
				return (ReferenceEquals(m_a, o.m_a) && ReferenceEquals(m_b, o.m_b)) || (ReferenceEquals(m_a, o.m_b) && ReferenceEquals(m_b, o.m_a));
			}
			public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
			public override int GetHashCode()
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(m_a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(m_b);
			}
		}
	}
}
