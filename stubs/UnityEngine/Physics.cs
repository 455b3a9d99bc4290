// Stand-in for Unity's physics module (Rigidbody, colliders, Physics queries and the fixed-step
// simulation with its trigger and collision messages). Plain: every collider is a world
// axis-aligned box (rotation ignored); bodies are pushed out of solid boxes along the axis of least
// overlap.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains(Vector3 p) { return Gap(new Bounds(p, Vector3.zero)) <= 0f; }
		// The largest separation over the three axes: negative when the boxes overlap.
		internal float Gap(Bounds b)
		{
			Vector3 d = center - b.center, e = extents + b.extents;
			return Mathf.Max(Mathf.Abs(d.x) - e.x, Mathf.Max(Mathf.Abs(d.y) - e.y, Mathf.Abs(d.z) - e.z));
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f;
		public bool useGravity = true, isKinematic;
		Vector3 acc, angAcc;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { Add(ref velocity, ref acc, force, mode); }
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }
		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { Add(ref angularVelocity, ref angAcc, new Vector3(x, y, z), mode); }

		// Force and Impulse are divided by the mass (torque too: no inertia tensor here); Force and
		// Acceleration act over the next step, Impulse and VelocityChange at once.
		void Add(ref Vector3 v, ref Vector3 a, Vector3 f, ForceMode m)
		{
			if (isKinematic) return;
			if (m == ForceMode.Force || m == ForceMode.Impulse) f = f / mass;
			if (m == ForceMode.Force || m == ForceMode.Acceleration) a = a + f; else v = v + f;
		}

		internal void Integrate(float dt)
		{
			if (useGravity) acc = acc + Physics.gravity;
			velocity = velocity + acc * dt;
			// Unity's defaults: angular drag 0.05, angular speed capped at 7 rad/s.
			angularVelocity = Vector3.ClampMagnitude((angularVelocity + angAcc * dt) * (1f - 0.05f * dt), 7f);
			acc = angAcc = Vector3.zero;
			transform.position = transform.position + velocity * dt;
			if (angularVelocity.sqrMagnitude > 0f)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		internal virtual Vector3 Center { get { return Vector3.zero; } }
		internal virtual Vector3 Size { get { return Vector3.zero; } }
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(Center), Vector3.Scale(Size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))));
			}
		}
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return Vector3.one * (2f * radius); } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size
		{
			get { Vector3 s = Vector3.one * (2f * radius); s[direction] = Mathf.Max(height, 2f * radius); return s; }
		}
	}

	public class Collision
	{
		internal Collision(Collider c) { collider = c; rigidbody = c.attachedRigidbody; }
		public Collider collider { get; }
		public Rigidbody rigidbody { get; }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
		public GameObject gameObject { get { return transform.gameObject; } }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null; } }
	}

	public class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		const float ContactMargin = 0.01f, StepUp = 0.05f;
		static Dictionary<(Collider, Collider), bool> pairs = new Dictionary<(Collider, Collider), bool>(new Same());

		class Same : IEqualityComparer<(Collider, Collider)>
		{
			public bool Equals((Collider, Collider) a, (Collider, Collider) b) { return ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2); }
			public int GetHashCode((Collider, Collider) p) { return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2); }
		}

		static List<Collider> All()
		{
			var l = new List<Collider>();
			foreach (var c in Object.FindObjectsOfType<Collider>()) if (c.enabled) l.Add(c);
			return l;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity)
		{
			RaycastHit h;
			return Raycast(origin, direction, out h, maxDistance);
		}

		// Nearest hit over every enabled collider, triggers included; boxes holding the origin are skipped.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			bool hit = false;
			foreach (var c in All())
			{
				Bounds b = c.bounds;
				if (b.Contains(origin)) continue;
				Vector3 lo = b.min, hi = b.max;
				float t0 = 0f, t1 = maxDistance;
				int ax = -1;
				for (int i = 0; i < 3 && t0 <= t1; i++)
				{
					if (Mathf.Abs(d[i]) < 1e-8f) { if (origin[i] < lo[i] || origin[i] > hi[i]) t1 = -1f; continue; }
					float a = (lo[i] - origin[i]) / d[i], e = (hi[i] - origin[i]) / d[i];
					if (a > e) { float t = a; a = e; e = t; }
					if (a > t0) { t0 = a; ax = i; }
					if (e < t1) t1 = e;
				}
				if (ax < 0 || t0 > t1 || (hit && t0 >= hitInfo.distance)) continue;
				Vector3 n = Vector3.zero;
				n[ax] = d[ax] > 0f ? -1f : 1f;
				hitInfo = new RaycastHit { point = origin + d * t0, normal = n, distance = t0, collider = c };
				hit = true;
			}
			return hit;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var l = new List<Collider>();
			foreach (var c in All())
			{
				Bounds b = c.bounds;
				Vector3 lo = b.min, hi = b.max, q = position;
				for (int i = 0; i < 3; i++) q[i] = Mathf.Clamp(q[i], lo[i], hi[i]);
				if ((q - position).sqrMagnitude <= radius * radius) l.Add(c);
			}
			return l.ToArray();
		}

		// One fixed step, run by the frame loop after FixedUpdate: move the bodies, then send messages.
		internal static void Step()
		{
			var cols = All();
			var rbs = cols.ConvertAll(c => c.attachedRigidbody);
			foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
			{
				if (rb.isKinematic) continue;
				rb.Integrate(Time.fixedDeltaTime);
				for (int i = 0; i < cols.Count; i++)
				{
					if (cols[i].isTrigger || rbs[i] != rb) continue;
					foreach (var o in cols)
						if (!o.isTrigger && !Under(o.transform, rb.transform)) Push(rb, cols[i], o);
				}
			}
			Contacts(cols, rbs);
		}

		static bool Under(Transform t, Transform root)
		{
			for (; t != null; t = t.parent) if (t == root) return true;
			return false;
		}

		// Moves the body so its collider a leaves o along the axis of least overlap (a small bias
		// favours pushing up, so bodies slide over seams between flush boxes), and drops the speed into o.
		static void Push(Rigidbody rb, Collider a, Collider o)
		{
			Bounds p = a.bounds, q = o.bounds;
			Vector3 d = p.center - q.center, e = p.extents + q.extents;
			int ax = -1;
			float best = 0f, push = 0f;
			for (int i = 0; i < 3; i++)
			{
				float ov = e[i] - Mathf.Abs(d[i]);
				if (ov <= 0f) return;
				float k = i == 1 && d.y > 0f ? ov - StepUp : ov;
				if (ax < 0 || k < best) { ax = i; best = k; push = ov; }
			}
			float s = d[ax] >= 0f ? 1f : -1f;
			Vector3 m = Vector3.zero;
			m[ax] = s * push;
			rb.transform.position = rb.transform.position + m;
			if (rb.velocity[ax] * s < 0f) { Vector3 v = rb.velocity; v[ax] = 0f; rb.velocity = v; }
		}

		// Pairs with a Rigidbody on at least one side (not both on the same body): solid pairs touching
		// (within ContactMargin) where one body is not kinematic collide; a pair with a trigger overlaps.
		static void Contacts(List<Collider> cols, List<Rigidbody> rbs)
		{
			int n = cols.Count;
			var bs = new Bounds[n];
			for (int i = 0; i < n; i++) bs[i] = cols[i].bounds;
			var now = new Dictionary<(Collider, Collider), bool>(new Same());
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					Rigidbody r = rbs[i], s = rbs[j];
					if (r == s) continue;
					bool trig = cols[i].isTrigger || cols[j].isTrigger;
					if (!trig && (r == null || r.isKinematic) && (s == null || s.isKinematic)) continue;
					if (bs[i].Gap(bs[j]) > (trig ? 0f : ContactMargin)) continue;
					Collider a = cols[i], b = cols[j];
					now[(a, b)] = trig;
					bool old = pairs.ContainsKey((a, b)) || pairs.ContainsKey((b, a));
					string m = (trig ? "OnTrigger" : "OnCollision") + (old ? "Stay" : "Enter");
					Tell(a, b, m, trig);
					Tell(b, a, m, trig);
				}
			foreach (var p in pairs)
				if (p.Value && !now.ContainsKey(p.Key) && !now.ContainsKey((p.Key.Item2, p.Key.Item1)))
				{
					Tell(p.Key.Item1, p.Key.Item2, "OnTriggerExit", true);
					Tell(p.Key.Item2, p.Key.Item1, "OnTriggerExit", true);
				}
			pairs = now;
		}

		// a's object hears about b, and so does a's Rigidbody's object when a sits on a child.
		static void Tell(Collider a, Collider b, string m, bool trig)
		{
			if (a == null || b == null) return;
			object arg = trig ? (object)b : new Collision(b);
			a.gameObject.SendMessage(m, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody r = a.attachedRigidbody;
			if (r != null && r.gameObject != a.gameObject) r.gameObject.SendMessage(m, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
