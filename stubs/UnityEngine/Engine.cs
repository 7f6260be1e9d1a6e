// Stands in for the Unity player loop: scenes, frames, engine messages, invokes, coroutines, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		public static bool quit;
		public static Action<string> sceneLoaded;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> comps = new List<Component>();
		internal static List<KeyValuePair<double, Object>> doomed = new List<KeyValuePair<double, Object>>();
		internal static double time, realTime, fixedTime;
		internal static float timeScale = 1;
		internal static int frame, building;
		internal static bool inFixed;
		internal static string pendingLoad;
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();

		class Job
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator routine;
			public Coroutine handle;
			public double due;
			public float rate;
			public Coroutine wait;
			public int frame;
			public bool done;
		}
		static List<Job> jobs = new List<Job>();

		const int AWAKE = 0, ONENABLE = 1, ONDISABLE = 2, START = 3, FIXEDUPDATE = 4, UPDATE = 5, LATEUPDATE = 6, ONGUI = 7, ONDESTROY = 8;
		static readonly string[] messageNames = { "Awake", "OnEnable", "OnDisable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnGUI", "OnDestroy" };
		static Dictionary<Type, MethodInfo[]> messageCache = new Dictionary<Type, MethodInfo[]>();
		static Dictionary<string, MethodInfo[]> callCache = new Dictionary<string, MethodInfo[]>();
		static Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		static readonly object[] none = new object[0];

		// --- host side ---

		public static void Reset()
		{
			// the run ends as the player's does on quitting: every scene object gets its OnDestroy
			foreach (GameObject g in objects.ToArray())
				if (!g.dead && !g.asset && g.tr.par is null)
					Kill(g);
			foreach (GameObject g in objects)
				g.dead = true;
			foreach (Component c in comps)
				c.dead = true;
			objects.Clear();
			comps.Clear();
			doomed.Clear();
			jobs.Clear();
			scenes.Clear();
			Resources.Clear();
			time = realTime = fixedTime = 0;
			timeScale = 1;
			frame = building = 0;
			inFixed = quit = false;
			pendingLoad = null;
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			Input.Reset();
			Application.dataPath = null;
			PlayerPrefs.Load();
			Physics.ResetState();
			GUI.ResetState();
		}

		public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		public static void LoadLevel(string name)
		{
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			FlushDestroys(true);
			foreach (GameObject g in objects.ToArray())
				if (!g.dead && !g.asset && g.tr.par is null && !g.keep)
					Kill(g);
			Compact();
			Application.loadedLevel = index;
			Application.loadedLevelName = name;
			building++;
			try
			{
				scenes[index].Value();
			}
			finally
			{
				building--;
			}
			for (int i = 0; i < comps.Count; i++)
				Sync(comps[i]);
			if (sceneLoaded != null)
				sceneLoaded(name);
		}

		public static void Frame()
		{
			Input.NextFrame();
			frame++;
			// Every frame advances time by exactly 0.02 s, where Unity measures each frame's real
			// length.
			realTime += 0.02;
			time += 0.02 * timeScale;
			Send(START);
			// Nothing caps the catch-up as Unity's Time.maximumDeltaTime does: with timeScale 3, a
			// frame adds 0.06 s and runs three fixed steps.
			while (time - fixedTime >= 0.02 - 1e-7)
			{
				fixedTime += 0.02;
				inFixed = true;
				Send(FIXEDUPDATE);
				Physics.Simulate(0.02f);
				inFixed = false;
			}
			Send(UPDATE);
			RunJobs();
			Send(LATEUPDATE);
			GUI.NewFrame();
			Send(ONGUI);
			FlushDestroys(false);
			if (pendingLoad != null)
			{
				string n = pendingLoad;
				pendingLoad = null;
				LoadLevel(n);
			}
			Compact();
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / 0.02); i > 0 && !quit; i--)
				Frame();
		}

		public static GameObject MakePrefab(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			root.tr.Collect(all, true);
			foreach (GameObject g in all)
				g.asset = true;
			return root;
		}

		// --- library side ---

		public static bool Call(object target, string method, params object[] args)
		{
			if (args == null)
				args = none;
			Type type = target.GetType();
			string key = type.FullName + ":" + method;
			MethodInfo[] found;
			if (!callCache.TryGetValue(key, out found))
			{
				List<MethodInfo> l = new List<MethodInfo>();
				for (Type t = type; t != null; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == method)
							l.Add(mi);
				callCache[key] = found = l.ToArray();
			}
			MethodInfo best = null, noArgs = null;
			object[] use = args;
			foreach (MethodInfo mi in found)
			{
				ParameterInfo[] ps = mi.GetParameters();
				if (ps.Length == 0)
					noArgs = noArgs ?? mi;
				if (ps.Length != args.Length || best != null)
					continue;
				object[] conv = new object[args.Length];
				bool ok = true;
				for (int i = 0; i < ps.Length && ok; i++)
				{
					Type pt = ps[i].ParameterType;
					object a = args[i];
					if (a == null ? !pt.IsValueType : pt.IsInstanceOfType(a))
						conv[i] = a;
					else if (a is IConvertible && (pt.IsPrimitive || pt.IsEnum))
						conv[i] = pt.IsEnum ? Enum.ToObject(pt, a) : Convert.ChangeType(a, pt);
					else
						ok = false;
				}
				if (ok)
				{
					best = mi;
					use = conv;
				}
			}
			if (best == null && noArgs != null && args.Length == 1)
			{
				best = noArgs;
				use = none;
			}
			if (best == null)
				return false;
			Run(target, best, use);
			return true;
		}

		public static void Broadcast(string method, params object[] args)
		{
			for (int i = 0, n = comps.Count; i < n; i++)
			{
				Component c = comps[i];
				if (c is MonoBehaviour && c.lit)
					Call(c, method, args);
			}
		}

		internal static IEnumerable<T> Active<T>() where T : Component
		{
			for (int i = 0; i < comps.Count; i++)
				if (comps[i] is T c && !c.dead && c.go.act && !c.go.asset)
					yield return c;
		}

		// --- inside ---

		internal static MethodInfo[] MessagesOf(Type type)
		{
			MethodInfo[] r;
			if (messageCache.TryGetValue(type, out r))
				return r;
			r = new MethodInfo[messageNames.Length];
			for (int i = 0; i < r.Length; i++)
				for (Type t = type; t != typeof(Component) && r[i] == null; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == messageNames[i] && mi.GetParameters().Length == 0)
							r[i] = mi;
			return messageCache[type] = r;
		}

		internal static Type FindType(string name)
		{
			Type t;
			if (!typeCache.TryGetValue(name, out t))
			{
				foreach (Type c in typeof(Engine).Assembly.GetTypes())
					if (c.Name == name && typeof(Component).IsAssignableFrom(c))
						t = c;
				typeCache[name] = t;
			}
			return t;
		}

		static object Run(object target, MethodInfo mi, object[] args)
		{
			try
			{
				object r = mi.Invoke(target, args);
				if (r is IEnumerator e && target is MonoBehaviour mb)
					mb.StartCoroutine(e);
				return r;
			}
			catch (Exception ex)
			{
				Report(ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex);
				return null;
			}
		}

		static void Report(Exception e)
		{
			// Only the first stack line is printed, where Unity's console keeps the full trace.
			Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + (e.StackTrace ?? "").Split('\n')[0].TrimEnd());
		}

		static void Send(Component c, int message)
		{
			MethodInfo mi = c.m[message];
			if (mi != null)
				Run(c, mi, none);
		}

		// sends Start to the behaviours due for it, or one per-frame message to the started ones
		static void Send(int message)
		{
			for (int i = 0, n = comps.Count; i < n; i++)
			{
				Component c = comps[i];
				if (!c.lit)
					continue;
				if (message == START)
				{
					if (!c.started)
					{
						c.started = true;
						Send(c, START);
					}
				}
				else if (c.started && c.m[message] != null)
					Send(c, message);
			}
		}

		// brings a component's Awake / OnEnable / OnDisable up to date with its object's state
		internal static void Sync(Component c)
		{
			GameObject g = c.go;
			if (c.dead || g.asset || !g.act)
			{
				if (c.lit)
				{
					c.lit = false;
					Send(c, ONDISABLE);
				}
				return;
			}
			if (!c.awoken)
			{
				if (building > 0)
					return;
				c.awoken = true;
				Send(c, AWAKE);
				if (c.dead || !g.act)
					return;
			}
			if (c.On != c.lit)
			{
				c.lit = c.On;
				Send(c, c.lit ? ONENABLE : ONDISABLE);
			}
		}

		internal static void Kill(Object o)
		{
			if (o == null)
				return;
			GameObject g = o as GameObject;
			Component one = o as Component;
			if (one is Transform)
				g = one.go;
			if (g is null && one is null)
			{
				o.dead = true;
				return;
			}
			List<Component> list = new List<Component>();
			List<GameObject> all = new List<GameObject>();
			if (g is object)
			{
				g.tr.Collect(all, true);
				foreach (GameObject x in all)
					list.AddRange(x.comps);
			}
			else
				list.Add(one);
			foreach (Component c in list)
				if (c.lit)
				{
					c.lit = false;
					Send(c, ONDISABLE);
				}
			foreach (Component c in list)
				if (c.awoken && !c.go.asset)
					Send(c, ONDESTROY);
			foreach (Component c in list)
				c.dead = true;
			foreach (GameObject x in all)
				x.dead = true;
			if (g is object)
			{
				if (g.tr.par is object)
					g.tr.par.kids.Remove(g.tr);
			}
			else
				one.go.comps.Remove(one);
		}

		static void FlushDestroys(bool all)
		{
			while (doomed.Count > 0)
			{
				List<KeyValuePair<double, Object>> now = doomed.FindAll(d => all || d.Key <= time + 1e-6);
				if (now.Count == 0)
					return;
				doomed.RemoveAll(d => all || d.Key <= time + 1e-6);
				foreach (KeyValuePair<double, Object> d in now)
					Kill(d.Value);
			}
		}

		static void Compact()
		{
			objects.RemoveAll(g => g.dead);
			comps.RemoveAll(c => c.dead);
			jobs.RemoveAll(j => j.done);
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).go;
			List<GameObject> all = new List<GameObject>();
			src.tr.Collect(all, true);
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			foreach (GameObject g in all)
			{
				map[g] = RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
				foreach (Component c in g.comps)
					map[c] = RuntimeHelpers.GetUninitializedObject(c.GetType());
			}
			foreach (KeyValuePair<object, object> p in map)
				foreach (FieldInfo f in FieldsOf(p.Key.GetType()))
					f.SetValue(p.Value, Remap(f.GetValue(p.Key), map));
			foreach (GameObject g in all)
			{
				GameObject n = (GameObject)map[g];
				n.id = NewId();
				n.asset = n.keep = false;
				objects.Add(n);
				foreach (Component c in n.comps)
				{
					c.id = NewId();
					c.awoken = c.started = c.lit = false;
					comps.Add(c);
				}
			}
			GameObject root = (GameObject)map[src];
			root.tr.par = null;
			root.name = src.name + "(Clone)";
			if (position.HasValue)
			{
				root.tr.lp = position.Value;
				root.tr.lr = rotation.Value;
			}
			else
			{
				root.tr.lp = src.tr.position;
				root.tr.lr = src.tr.rotation;
			}
			root.Refresh();
			return (Object)map[original];
		}

		static int NewId() { return ++Object.lastId; }

		static FieldInfo[] FieldsOf(Type type)
		{
			FieldInfo[] r;
			if (!fieldCache.TryGetValue(type, out r))
			{
				List<FieldInfo> l = new List<FieldInfo>();
				for (Type t = type; t != typeof(object); t = t.BaseType)
					l.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
				fieldCache[type] = r = l.ToArray();
			}
			return r;
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			object r;
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			if (v is Object)
				return map.TryGetValue(v, out r) ? r : v;
			if (v is Array a)
			{
				Array n = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < n.Length; i++)
						n.SetValue(Remap1(a.GetValue(i), map), i);
				return n;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
					n.Add(Remap1(e, map));
				return n;
			}
			return v;
		}

		static object Remap1(object e, Dictionary<object, object> map)
		{
			object r;
			return e is Object && map.TryGetValue(e, out r) ? r : e;
		}

		// --- invokes and coroutines ---

		internal static Coroutine AddJob(MonoBehaviour owner, string name, IEnumerator routine, float delay, float rate)
		{
			Job j = new Job { owner = owner, name = name, routine = routine, due = time + delay, rate = rate };
			if (routine == null)
			{
				jobs.Add(j);
				return null;
			}
			if (!owner.go.act)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			j.handle = new Coroutine();
			jobs.Add(j);
			Step(j);
			return j.handle;
		}

		internal static void StopInvokes(MonoBehaviour owner, string name)
		{
			foreach (Job j in jobs)
				if (j.owner == (object)owner && j.routine == null && (name == null || j.name == name))
					Finish(j);
		}

		static void Finish(Job j)
		{
			j.done = true;
			if (j.handle != null)
				j.handle.done = true;
		}

		static void Step(Job j)
		{
			object y;
			try
			{
				if (!j.routine.MoveNext())
				{
					Finish(j);
					return;
				}
				y = j.routine.Current;
			}
			catch (Exception e)
			{
				Report(e);
				Finish(j);
				return;
			}
			j.frame = frame + 1;
			j.due = y is WaitForSeconds w ? time + w.seconds : 0;
			j.wait = y as Coroutine;
		}

		static void RunJobs()
		{
			for (int i = 0, n = jobs.Count; i < n; i++)
			{
				Job j = jobs[i];
				if (j.done)
					continue;
				if (j.owner.dead || (j.routine != null && !j.owner.go.act))
				{
					Finish(j);
					continue;
				}
				if (j.due > time + 1e-6)
					continue;
				if (j.routine == null)
				{
					if (j.rate > 0)
						j.due += j.rate;
					else
						Finish(j);
					if (!Call(j.owner, j.name))
						Debug.LogError("Trying to Invoke method: " + j.owner.GetType().Name + "." + j.name + " couldn't be called.");
				}
				else if (frame >= j.frame && (j.wait == null || j.wait.done))
					Step(j);
			}
		}
	}
}
