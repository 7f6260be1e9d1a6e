// Stands in for UnityEngine.GameObject: active state, components, the old shortcut properties, Find and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool self = true, act = true, asset, keep;
		/// <summary>
		/// Any string is accepted as a tag here. Unity rejects a tag that is not defined in its tag
		/// settings, and its CompareTag reports an error for such a tag instead of quietly
		/// returning false.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			tr = new Transform();
			Attach(tr);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tr; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return act; } }
		public void SetActive(bool value)
		{
			if (self == value)
				return;
			self = value;
			Refresh();
		}
		public bool CompareTag(string t) { return tag == t; }

		// recomputes activeInHierarchy below this object, then sends the messages the change causes
		internal void Refresh()
		{
			List<GameObject> all = new List<GameObject>();
			tr.Collect(all, true);
			foreach (GameObject g in all)
			{
				Transform p = g.tr.par;
				g.act = g.self && (p is null || p.gameObject.act);
			}
			foreach (GameObject g in all)
				foreach (Component c in g.comps.ToArray())
					Engine.Sync(c);
		}

		Component Attach(Component c)
		{
			c.go = this;
			c.m = Engine.MessagesOf(c.GetType());
			comps.Add(c);
			Engine.comps.Add(c);
			Engine.Sync(c);
			return c;
		}
		public Component AddComponent(Type componentType) { return Attach((Component)Activator.CreateInstance(componentType, true)); }
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>()
		{
			foreach (Component c in comps)
				if (c is T t)
					return t;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in comps)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}
		public Component GetComponent(string type) { return GetComponent(Engine.FindType(type)); }
		public T[] GetComponents<T>()
		{
			List<T> r = new List<T>();
			foreach (Component c in comps)
				if (c is T t)
					r.Add(t);
			return r.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<GameObject> all = new List<GameObject>();
			tr.Collect(all, includeInactive);
			List<T> r = new List<T>();
			foreach (GameObject g in all)
				foreach (Component c in g.comps)
					if (c is T t)
						r.Add(t);
			return r.ToArray();
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return Array.FindAll(GetComponentsInChildren<Component>(includeInactive), type.IsInstanceOfType);
		}

		public void SendMessage(string methodName, object value = null)
		{
			object[] args = value == null ? new object[0] : new object[] { value };
			foreach (Component c in comps.ToArray())
				if (!c.dead)
					Engine.Call(c, methodName, args);
		}

		/// <summary>
		/// Only the whole name is matched. Unity's Find also treats a name containing '/' as a path
		/// down the hierarchy, which this stub does not do.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.objects)
				if (!g.dead && g.act && !g.asset && g.name == name)
					return g;
			return null;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}
}
