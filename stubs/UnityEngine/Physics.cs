// Stands in for UnityEngine.Physics, Ray, RaycastHit, Bounds, LayerMask and Collision: a plain step for rigid bodies over
// static ground and walls (axis-aligned collider bounds), wheels that drive, triggers, ignores and raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct Bounds
	{
		public Vector3 center, extents;
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public struct LayerMask
	{
		/// <summary>
		/// Layer names come from this fixed table. Unity reads them from the project's layer
		/// settings, so NameToLayer here knows no other names.
		/// </summary>
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"Vehicle", "Wheel", "Rider", "RiderCollider", "Coin", "Gas", "GUI", "Bark" };
		public static int NameToLayer(string layerName) { return layerName == null ? -1 : Array.IndexOf(names, layerName); }
	}

	/// <summary>
	/// This holds only transform, gameObject and relativeVelocity. Unity's Collision also carries
	/// contacts, collider and rigidbody.
	/// </summary>
	public class Collision
	{
		public readonly Transform transform;
		public readonly GameObject gameObject;
		public readonly Vector3 relativeVelocity;
		public Collision(Transform transform, GameObject gameObject, Vector3 relativeVelocity)
		{
			this.transform = transform;
			this.gameObject = gameObject;
			this.relativeVelocity = relativeVelocity;
		}
	}

	public static class Physics
	{
		internal const float step = 0.02f;
		const float eps = 0.01f;
		static int[] ignoredLayers = new int[32];
		static HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)>();

		class Entry
		{
			public Collider c;
			public Rigidbody top;
			public int mover = -1;
			public Bounds b;
			public List<Collider> touch = new List<Collider>(), inside = new List<Collider>();
		}

		internal static void ResetState()
		{
			ignoredLayers = new int[32];
			ignoredPairs.Clear();
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore)
			{
				ignoredLayers[layer1] |= 1 << layer2;
				ignoredLayers[layer2] |= 1 << layer1;
			}
			else
			{
				ignoredLayers[layer1] &= ~(1 << layer2);
				ignoredLayers[layer2] &= ~(1 << layer1);
			}
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore)
			{
				ignoredPairs.Add((collider1, collider2));
				ignoredPairs.Add((collider2, collider1));
			}
			else
			{
				ignoredPairs.Remove((collider1, collider2));
				ignoredPairs.Remove((collider2, collider1));
			}
		}

		static bool Ignored(Collider a, Collider b)
		{
			return (ignoredLayers[a.gameObject.layer] & 1 << b.gameObject.layer) != 0 || ignoredPairs.Contains((a, b));
		}

		internal static bool Overlap(Vector3 a, Vector3 b, Vector3 lo, Vector3 hi, float e)
		{
			return a.x <= hi.x + e && lo.x <= b.x + e && a.y <= hi.y + e && lo.y <= b.y + e && a.z <= hi.z + e && lo.z <= b.z + e;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = -5)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		// Nearest enabled collider (triggers too) whose bounds the ray enters in front of its origin.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = -5)
		{
			hitInfo = new RaycastHit();
			foreach (Collider c in Engine.Active<Collider>())
			{
				if (!c.enabled || (layerMask & 1 << c.gameObject.layer) == 0)
					continue;
				Bounds b = c.bounds;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					float o = ray.origin[i], d = ray.direction[i], lo = b.center[i] - b.extents[i], hi = b.center[i] + b.extents[i];
					if (d == 0)
					{
						if (o < lo || o > hi)
							far = -1;
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near >= 0 && near <= far && near <= distance)
				{
					distance = near;
					hitInfo.collider = c;
					hitInfo.distance = near;
					hitInfo.point = ray.GetPoint(near);
				}
			}
			return hitInfo.collider != null;
		}

		static Rigidbody Top(Transform t)
		{
			Rigidbody top = null;
			for (; t != null; t = t.parent)
			{
				Rigidbody r = t.GetComponent<Rigidbody>();
				if (r != null)
					top = r;
			}
			return top;
		}

		static void Constrain(Rigidbody r)
		{
			RigidbodyConstraints c = r.constraints;
			for (int i = 0; i < 3; i++)
			{
				if (((int)c & 2 << i) != 0)
					r.velocity[i] = 0;
				if (((int)c & 16 << i) != 0)
					r.angularVelocity[i] = 0;
			}
			float w = r.angularVelocity.magnitude;
			if (w > r.maxAngularVelocity)
				r.angularVelocity *= r.maxAngularVelocity / w;
		}

		static Quaternion Turn(Quaternion q, Vector3 w, float dt)
		{
			q = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * q;
			float n = Mathf.Sqrt(Quaternion.Dot(q, q));
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		// One fixed step. The outermost Rigidbody of a hierarchy moves it when it is not kinematic; Rigidbodies below it
		// ride along, keep their own spin, and as wheels (with a SphereCollider) on the ground drive it along z.
		internal static void Simulate(float dt)
		{
			List<Rigidbody> movers = new List<Rigidbody>(), nested = new List<Rigidbody>(), nestedTop = new List<Rigidbody>();
			foreach (Rigidbody r in new List<Rigidbody>(Engine.Active<Rigidbody>()))
			{
				Rigidbody top = Top(r.transform);
				// Kinematic hierarchies are skipped entirely, so they neither move, raise
				// collision messages nor raise trigger messages. In Unity a kinematic body still
				// fires triggers and still blocks moving bodies.
				if (top.isKinematic)
					continue;
				if (top == r)
					movers.Add(r);
				else
				{
					nested.Add(r);
					nestedTop.Add(top);
				}
			}
			foreach (Rigidbody m in movers)
			{
				// Gravity is a fixed 9.81 straight down on every moving body. Unity takes it from
				// Physics.gravity, which can be changed.
				m.velocity.y -= 9.81f * dt;
				m.velocity *= Math.Max(0f, 1f - m.drag * dt);
			}
			float grip = 1f - Mathf.Exp(-2.5f * dt);
			for (int i = 0; i < nested.Count; i++)
			{
				Rigidbody w = nested[i], m = nestedTop[i];
				w.velocity = m.velocity;
				if (w.isKinematic)
					continue;
				Constrain(w);
				SphereCollider s = w.GetComponent<SphereCollider>();
				if (s != null && s.enabled && !s.isTrigger && s.grounded)
				{
					float r = s.bounds.extents.x;
					if (w.driven || (w.constraints & RigidbodyConstraints.FreezeRotationX) != 0)
						m.velocity.z += (w.angularVelocity.x * r - m.velocity.z) * grip;
					else
						w.angularVelocity.x += (m.velocity.z / r - w.angularVelocity.x) * 0.3f;
				}
				w.driven = false;
				if (w.angularVelocity.sqrMagnitude > 0)
					w.transform.rotation = Turn(w.transform.rotation, w.angularVelocity, dt);
			}
			Vector3[] hitVelocity = new Vector3[movers.Count];
			for (int i = 0; i < movers.Count; i++)
			{
				Rigidbody m = movers[i];
				Constrain(m);
				hitVelocity[i] = m.velocity;
				Transform t = m.transform;
				Vector3 p = t.position, n = p + t.rotation * m.centerOfMass + m.velocity * dt;
				if (m.angularVelocity.sqrMagnitude > 0)
					t.rotation = Turn(t.rotation, m.angularVelocity, dt);
				n -= t.rotation * m.centerOfMass;
				for (int k = 0; k < 3; k++)
					if (((int)m.constraints & 2 << k) != 0)
						n[k] = p[k];
				t.position = n;
			}

			List<Collider> all = new List<Collider>(Engine.Active<Collider>());
			List<Entry> es = new List<Entry>();
			Dictionary<Collider, Entry> of = new Dictionary<Collider, Entry>();
			foreach (Collider c in all)
				if (c.enabled)
				{
					// Each collider is handled as its axis-aligned bounds box, so spheres and
					// rotated boxes collide as upright boxes, unlike Unity's exact shapes.
					Entry e = new Entry { c = c, top = Top(c.transform), b = c.bounds };
					if (e.top != null)
						e.mover = movers.IndexOf(e.top);
					es.Add(e);
					of[c] = e;
				}

			// Static colliders (no Rigidbody above) are ground when a collider sinks into their top, walls otherwise.
			for (int i = 0; i < movers.Count; i++)
			{
				Rigidbody m = movers[i];
				Vector3 d = Vector3.zero;
				bool ground = false;
				float back = float.MaxValue, front = float.MinValue;
				foreach (Entry e in es)
				{
					if (e.mover != i || e.c.isTrigger)
						continue;
					e.c.grounded = false;
					float drop = Math.Max(e.b.extents.y, -hitVelocity[i].y * dt) + eps;
					foreach (Entry s in es)
					{
						// A moving body collides only with static colliders. It passes through
						// other moving bodies and through kinematic ones, which Unity's bodies do
						// not do.
						if (s.top != null || s.c.isTrigger || Ignored(e.c, s.c))
							continue;
						Vector3 a = e.b.min + d, b = e.b.max + d, sa = s.b.min, sb = s.b.max;
						if (!Overlap(a, b, sa, sb, eps))
							continue;
						e.touch.Add(s.c);
						if (sb.y - a.y <= drop)
						{
							d.y += Math.Max(sb.y - a.y, 0);
							e.c.grounded = ground = true;
							back = Math.Min(back, e.b.center.z + d.z);
							front = Math.Max(front, e.b.center.z + d.z);
							continue;
						}
						float[] pen = { b.x - sa.x, sb.x - a.x, b.y - sa.y, 0, b.z - sa.z, sb.z - a.z };
						int k = 0;
						for (int j = 1; j < 6; j++)
							if (j != 3 && pen[j] < pen[k])
								k = j;
						int axis = k / 2;
						float sign = k % 2 == 0 ? -1 : 1;
						d[axis] += sign * Math.Max(pen[k], 0);
						if (m.velocity[axis] * sign < 0)
							m.velocity[axis] = 0;
					}
				}
				if (d.sqrMagnitude > 0)
				{
					m.transform.position += d;
					foreach (Entry e in es)
						if (e.mover == i)
							e.b.center += d;
				}
				if (ground)
				{
					// Lands: no downward speed, no spin, except a tip about x toward the side the centre of mass hangs over.
					if (m.velocity.y < 0)
						m.velocity.y = 0;
					float z = (m.transform.position + m.transform.rotation * m.centerOfMass).z;
					float tip = z > front + 0.05f ? 1 : z < back - 0.05f ? -1 : 0;
					float w = m.angularVelocity.x * tip > 0 ? m.angularVelocity.x : 0;
					m.angularVelocity = new Vector3(w + tip * 9.81f * dt, 0, 0);
				}
			}

			// Triggers: a moving collider overlapping any collider outside its hierarchy, either one a trigger.
			for (int i = 0; i < es.Count; i++)
			{
				Entry e = es[i];
				if (e.mover < 0)
					continue;
				for (int j = 0; j < es.Count; j++)
				{
					Entry o = es[j];
					if (o.top == e.top || o.mover >= 0 && j < i || !e.c.isTrigger && !o.c.isTrigger || Ignored(e.c, o.c) || !Overlap(e.b.min, e.b.max, o.b.min, o.b.max, 0))
						continue;
					e.inside.Add(o.c);
				}
			}

			List<(int, GameObject, string, object)> msgs = new List<(int, GameObject, string, object)>();
			foreach (Collider c in all)
			{
				Entry e;
				if (!of.TryGetValue(c, out e))
					e = new Entry();
				Vector3 v = e.mover >= 0 ? hitVelocity[e.mover] : Vector3.zero;
				foreach (Collider o in c.touching)
					if (o != null && !e.touch.Contains(o))
						Hit(msgs, 0, "OnCollisionExit", c, o, v);
				foreach (Collider o in e.touch)
				{
					bool stay = c.touching.Contains(o);
					Hit(msgs, stay ? 2 : 1, stay ? "OnCollisionStay" : "OnCollisionEnter", c, o, v);
				}
				// Only OnTriggerEnter is sent. Unity also sends OnTriggerStay and OnTriggerExit,
				// which never arrive here.
				foreach (Collider o in e.inside)
					if (!c.inside.Contains(o))
					{
						To(msgs, 1, c, "OnTriggerEnter", o);
						To(msgs, 1, o, "OnTriggerEnter", c);
					}
				c.touching = e.touch;
				c.inside = e.inside;
			}
			for (int k = 0; k < 3; k++)
				foreach (var (order, go, method, arg) in msgs)
					if (order == k && go != null && go.activeInHierarchy)
						go.SendMessage(method, arg);
		}

		static void Hit(List<(int, GameObject, string, object)> msgs, int order, string method, Collider c, Collider o, Vector3 v)
		{
			To(msgs, order, c, method, About(o, v));
			To(msgs, order, o, method, About(c, -v));
		}

		static Collision About(Collider c, Vector3 v)
		{
			Component k = c.attachedRigidbody;
			if (k == null)
				k = c;
			return new Collision(k.transform, k.gameObject, v);
		}

		// Messages go to the collider's object and to its Rigidbody's object.
		static void To(List<(int, GameObject, string, object)> msgs, int order, Collider c, string method, object arg)
		{
			msgs.Add((order, c.gameObject, method, arg));
			Rigidbody r = c.attachedRigidbody;
			if (r != null && r.gameObject != c.gameObject)
				msgs.Add((order, r.gameObject, method, arg));
		}
	}
}
