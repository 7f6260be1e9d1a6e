// Stands in for UnityEngine's Collider, BoxCollider, SphereCollider, CapsuleCollider, WheelCollider and PhysicMaterial.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
		public float staticFriction = 0.6f;
	}

	public class Collider : Component
	{
		/// <summary>
		/// A plain field here, while Unity's Collider.enabled is a property.
		/// </summary>
		public bool enabled = true, isTrigger;
		public PhysicMaterial material;
		public Vector3 center;
		internal bool grounded;
		internal List<Collider> touching = new List<Collider>(), inside = new List<Collider>();

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null)
						return r;
				}
				return null;
			}
		}

		// world half size of the shape for the object's absolute scale s and rotation q
		internal virtual Vector3 Extents(Vector3 s, Quaternion q) { return Vector3.zero; }

		internal static Vector3 Turned(Vector3 e, Quaternion q)
		{
			Vector3 a = q * new Vector3(e.x, 0, 0), b = q * new Vector3(0, e.y, 0), c = q * new Vector3(0, 0, e.z);
			return new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
		}

		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 s = t.lossyScale;
				Quaternion q = t.rotation;
				Bounds b = new Bounds();
				b.center = t.position + q * Vector3.Scale(center, s);
				b.extents = Extents(new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)), q);
				return b;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Extents(Vector3 s, Quaternion q) { return Turned(Vector3.Scale(size, s) * 0.5f, q); }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 Extents(Vector3 s, Quaternion q)
		{
			float r = radius * Math.Max(s.x, Math.Max(s.y, s.z));
			return new Vector3(r, r, r);
		}
	}

	// A wheel collider counts as a sphere of its radius.
	public class WheelCollider : SphereCollider
	{
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		internal override Vector3 Extents(Vector3 s, Quaternion q)
		{
			float r = radius * Math.Max(s[(direction + 1) % 3], s[(direction + 2) % 3]);
			Vector3 e = new Vector3(r, r, r);
			e[direction] = Math.Max(height * 0.5f * s[direction], r);
			return Turned(e, q);
		}
	}
}
