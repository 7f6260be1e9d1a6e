// Stands in for UnityEngine.Object: names, destroyed-equals-null, Instantiate, Destroy and the Find helpers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal static int lastId;
		internal int id = ++lastId;
		internal bool dead;
		string nm = "";

		public virtual string name { get { return nm; } set { nm = value; } }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return id; }

		static bool Null(Object o) { return ReferenceEquals(o, null) || o.dead; }
		public static bool operator ==(Object a, Object b)
		{
			if (Null(a) || Null(b))
				return Null(a) && Null(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Null(o); }

		/// <summary>
		/// A null original throws NullReferenceException here, where Unity throws
		/// ArgumentException.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			if (original is GameObject || original is Component)
				return Engine.Clone(original, null, null);
			Object o = (Object)original.MemberwiseClone();
			o.id = ++lastId;
			o.nm = original.nm + "(Clone)";
			return o;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t)
		{
			if (!Null(obj))
				Engine.doomed.Add(new KeyValuePair<double, Object>(Engine.time + t, obj));
		}
		public static void DestroyImmediate(Object obj) { Engine.Kill(obj); }
		/// <summary>
		/// Here a child marks its root as kept. Unity honours this call only for root objects and
		/// warns for any other object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g != null)
				g.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> r = new List<Object>();
			if (type == typeof(GameObject))
			{
				foreach (GameObject g in Engine.objects)
					if (!g.dead && g.act && !g.asset)
						r.Add(g);
			}
			else
				foreach (Component c in Engine.Active<Component>())
					if (type.IsInstanceOfType(c))
						r.Add(c);
			return r.ToArray();
		}
	}
}
