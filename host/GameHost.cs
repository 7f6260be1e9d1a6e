// The host's command loop: boots the scenes and turns typed commands into frames, taps, keys and looks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Keeps host state between commands. Boot must run before Command, and each input command sets
/// Input, advances frames, then clears the input and runs one more frame so the release is seen.
/// </summary>
public static class GameHost
{
	public static void Boot(string scene = null)
	{
		Engine.Reset();
		quitting = false;
		PhotonServer.Reset();
		AN_PoupsProxy.last = null;
		// Scenes are registered before LoadLevel so the name can be found, and the handler is set
		// first so the first load is printed too.
		Scenes.Register();
		Engine.sceneLoaded = n => Console.WriteLine("[scene " + n + "]");
		Engine.LoadLevel(scene ?? Scenes.First);
		Engine.Frame();
	}

	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	public static bool Command(string line)
	{
		line = line.Trim();
		// Blank and '#' lines are not echoed or run; they report only the engine's quit flag.
		if (line == "" || line.StartsWith("#"))
		{
			return !Engine.quit;
		}
		Console.WriteLine("> " + line);
		try
		{
			Run(line);
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			Console.WriteLine("bad command: " + line);
		}
		return !quitting && !Engine.quit;
	}

	static bool quitting;

	static void Run(string line)
	{
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The text after the verb, kept whole so names with spaces reach Press.
		string rest = line.Substring(a[0].Length).Trim();
		switch (a[0])
		{
			case "wait":
				Engine.Run(F(a[1]));
				break;
			case "tap":
				Press(rest, 0f);
				break;
			case "hold":
				// The last word is the duration and the rest is the name: "hold Next 2" becomes
				// Press("Next", 2). With no space, Substring(0, -1) throws an
				// ArgumentOutOfRangeException, which is an ArgumentException, so it is reported as
				// a bad command.
				Press(rest.Substring(0, rest.LastIndexOf(' ')), F(a[a.Length - 1]));
				break;
			case "drag":
				Drag(new Vector3(F(a[1]), F(a[2]), 0), new Vector3(F(a[3]), F(a[4]), 0));
				break;
			case "key":
				// Case is ignored ("space" works); an unknown key name throws an
				// ArgumentException.
				KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
				Input.SetKey(k, true);
				Step(a.Length > 2 ? F(a[2]) : 0f);
				Input.SetKey(k, false);
				Engine.Frame();
				break;
			case "type":
				// Only stores the text for the GUI; no frame runs until the next command.
				GUI.typedText = rest;
				break;
			case "look":
				Console.Write(Look());
				break;
			case "prefs":
				foreach (KeyValuePair<string, string> kv in PlayerPrefs.Entries)
				{
					Console.WriteLine(kv.Key + " = " + kv.Value);
				}
				break;
			case "remote":
				Remote(a);
				break;
			case "quit":
				quitting = true;
				break;
			default:
				Console.WriteLine("unknown command: " + a[0]);
				break;
		}
	}

	// one frame, or that many seconds
	static void Step(float seconds)
	{
		// Zero or negative durations give a single frame.
		if (seconds > 0f)
		{
			Engine.Run(seconds);
		}
		else
		{
			Engine.Frame();
		}
	}

	static void Press(string name, float seconds)
	{
		Vector3 p;
		// With no on-screen collider by that name, an immediate-mode GUI button labelled "Button:
		// NAME" is pressed instead.
		if (!ScreenPos(name, out p))
		{
			if (GUI.shown.Contains("Button: " + name))
			{
				GUI.tapLabel = name;
				Engine.Frame();
			}
			else
			{
				Console.WriteLine("nothing to tap named " + name);
			}
			return;
		}
		Input.SetMouse(p, true);
		Step(seconds);
		Input.SetMouse(p, false);
		Engine.Frame();
	}

	static void Drag(Vector3 from, Vector3 to)
	{
		Input.SetMouse(from, true);
		Engine.Frame();
		// Ten interpolated moves with the button held, so a drag takes twelve frames: from (0,0)
		// to (100,0) the pointer is at 10, 20 … 100.
		for (int i = 1; i <= 10; i++)
		{
			Input.SetMouse(Vector3.Lerp(from, to, i / 10f), true);
			Engine.Frame();
		}
		Input.SetMouse(to, false);
		Engine.Frame();
	}

	// the screen point of the centre of the active, visible collider named NAME, seen by the camera that shows it
	static bool ScreenPos(string name, out Vector3 p)
	{
		p = Vector3.zero;
		foreach (Collider c in UnityEngine.Object.FindObjectsOfType(typeof(Collider)))
		{
			if (c.gameObject.name != name || !c.enabled || !Visible(c))
			{
				continue;
			}
			Camera cam = null;
			// Cameras are tried in Cameras() order, and the first one that puts the collider's
			// centre on screen is used.
			foreach (Camera k in Cameras())
			{
				Vector3 s = k.WorldToScreenPoint(c.bounds.center);
				if (OnScreen(s))
				{
					cam = k;
					p = new Vector3(s.x, s.y, 0);
					break;
				}
			}
			if (cam == null)
			{
				// No camera sees this one's centre, so another collider with the same name is
				// tried.
				continue;
			}
			RaycastHit hit;
			// Cover by another collider only prints a note; the point is still returned and
			// tapped.
			if (Physics.Raycast(cam.ScreenPointToRay(p), out hit) && hit.collider != c)
			{
				Console.WriteLine("(" + name + " is covered by " + hit.collider.gameObject.name + ")");
			}
			return true;
		}
		return false;
	}

	static bool OnScreen(Vector3 s)
	{
		// z > 0 means in front of the camera; the screen edges count as on screen.
		return s.z > 0 && s.x >= 0 && s.y >= 0 && s.x <= Screen.width && s.y <= Screen.height;
	}

	static List<Camera> Cameras()
	{
		List<Camera> l = new List<Camera>();
		UIManager ui = UnityEngine.Object.FindObjectOfType(typeof(UIManager)) as UIManager;
		// The UI ray camera goes first and is added without an enabled check; the same camera can
		// appear again further down.
		if (ui != null && ui.rayCamera != null)
		{
			l.Add(ui.rayCamera);
		}
		if (Camera.main != null)
		{
			l.Add(Camera.main);
		}
		foreach (Camera k in Camera.allCameras)
		{
			if (k.enabled && k.gameObject.activeInHierarchy)
			{
				l.Add(k);
			}
		}
		return l;
	}

	// what a player could see: a shown renderer (if any), on screen for some camera, and no zero scale up the hierarchy
	static bool Visible(Component c)
	{
		Renderer r = c.GetComponent<Renderer>();
		// The test uses the transform's position, not the bounds centre that ScreenPos aims at.
		return (r == null || r.enabled) && Cameras().Exists(k => OnScreen(k.WorldToScreenPoint(c.transform.position))) && Scaled(c);
	}

	// no zero scale on it or its parents
	static bool Scaled(Component c)
	{
		for (Transform t = c.transform; t != null; t = t.parent)
		{
			// Only x and y are checked, so a zero z scale still counts as visible.
			if (t.localScale.x == 0f || t.localScale.y == 0f)
			{
				return false;
			}
		}
		return true;
	}

	// "Car1." for a text inside the control Car1
	static string Owner(Component c)
	{
		// Starts at the parent, so a control's own text gets no prefix; the nearest enclosing
		// control wins.
		for (Transform t = c.transform.parent; t != null; t = t.parent)
		{
			if (t.GetComponent<AutoSpriteControlBase>() != null)
			{
				return t.name + ".";
			}
		}
		return "";
	}

	public static string Look()
	{
		StringBuilder b = new StringBuilder();
		b.Append("== ").Append(Application.loadedLevelName).Append('\n');
		foreach (SpriteText t in UnityEngine.Object.FindObjectsOfType(typeof(SpriteText)))
		{
			if (!string.IsNullOrEmpty(t.Text) && Visible(t))
			{
				b.Append(Owner(t)).Append(t.gameObject.name).Append(": ").Append(t.Text).Append('\n');
			}
		}
		StringBuilder bs = new StringBuilder();
		foreach (AutoSpriteControlBase u in UnityEngine.Object.FindObjectsOfType(typeof(AutoSpriteControlBase)))
		{
			// Progress bars are listed separately with their value, and controls without an
			// enabled collider cannot be tapped, so neither is included.
			if (u is UIProgressBar || !Visible(u) || u.collider == null || !u.collider.enabled)
			{
				continue;
			}
			bs.Append(' ').Append(u.gameObject.name);
			UIStateToggleBtn t = u as UIStateToggleBtn;
			if (t != null)
			{
				bs.Append('(').Append(t.StateName).Append(')');
			}
			else if (u.controlState != UIButton.CONTROL_STATE.NORMAL)
			{
				bs.Append('(').Append(u.controlState).Append(')');
			}
		}
		if (bs.Length > 0)
		{
			b.Append("buttons:").Append(bs).Append('\n');
		}
		foreach (UIProgressBar u in UnityEngine.Object.FindObjectsOfType(typeof(UIProgressBar)))
		{
			if (Visible(u))
			{
				b.Append(u.gameObject.name).Append(" bar: ").Append(u.Value.ToString("0.00", CultureInfo.InvariantCulture)).Append('\n');
			}
		}
		// Vehicles are listed without a visibility test; rivals are skipped only when scaled to
		// zero.
		foreach (Motorcycle_Controller m in UnityEngine.Object.FindObjectsOfType(typeof(Motorcycle_Controller)))
		{
			b.Append("vehicle ").Append(m.gameObject.name).Append(" at ").Append(m.body.position).Append(" tank ").Append(m.fuelTank).Append('\n');
		}
		foreach (Ghost g in UnityEngine.Object.FindObjectsOfType(typeof(Ghost)))
		{
			if (!Scaled(g))
			{
				continue;
			}
			b.Append("rival ").Append(g.gameObject.name).Append(" at ").Append(g.transform.position).Append(g.IsGhostDead() ? " dead" : "").Append('\n');
		}
		if (Camera.main != null)
		{
			b.Append("camera at ").Append(Camera.main.transform.position).Append(" angles ").Append(Camera.main.transform.eulerAngles).Append('\n');
		}
		foreach (string s in GUI.shown)
		{
			b.Append("gui ").Append(s).Append('\n');
		}
		if (!string.IsNullOrEmpty(AN_PoupsProxy.last))
		{
			b.Append("pop-up: ").Append(AN_PoupsProxy.last).Append('\n');
		}
		return b.ToString();
	}

	// the other online player: room WORLD [NAME] | join | rpc METHOD [ARGS] | spawn PREFAB | move Z Y | dead | leave | drop
	static void Remote(string[] a)
	{
		// ok stays true for move, dead, drop and the usage line, so "refused" appears only when a
		// call returns false.
		bool ok = true;
		switch (a.Length > 1 ? a[1] : "")
		{
			case "room":
				// "World3" or "3" both give world index 2.
				ok = PhotonServer.RemoteCreateRoom(int.Parse(a[2].Replace("World", "")) - 1, a.Length > 3 ? a[3] : null);
				break;
			case "join":
				ok = PhotonServer.RemoteJoin();
				break;
			case "rpc":
				object[] args = new object[a.Length - 3];
				for (int i = 0; i < args.Length; i++)
				{
					int n;
					// Words that parse as integers are passed as int and the rest as strings: "rpc
					// Hit 5 left" gives {5, "left"}.
					args[i] = int.TryParse(a[i + 3], out n) ? n : a[i + 3];
				}
				ok = PhotonServer.RemoteRpc(a[2], args);
				break;
			case "spawn":
				ok = PhotonServer.RemoteSpawn(a[2]);
				break;
			case "move":
				PhotonServer.RemoteMove(F(a[2]), F(a[3]));
				break;
			case "dead":
				PhotonServer.RemoteDead();
				break;
			case "leave":
				ok = PhotonServer.RemoteLeave();
				break;
			case "drop":
				PhotonServer.Drop();
				break;
			default:
				Console.WriteLine("remote: room WORLD [NAME] | join | rpc METHOD [ARGS] | spawn PREFAB | move Z Y | dead | leave | drop");
				break;
		}
		if (!ok)
		{
			Console.WriteLine("remote: refused");
		}
	}
}
