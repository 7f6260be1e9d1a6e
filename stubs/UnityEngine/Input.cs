// Stands in for UnityEngine.Input, KeyCode, Touch and TouchPhase: the host feeds the mouse and keys; no touches.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Vector3 mouse, nextMouse;
		static bool held, nextHeld, down, up;
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), last = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();

		public static void SetMouse(Vector3 screenPos, bool pressed)
		{
			nextMouse = screenPos;
			nextHeld = pressed;
		}
		public static void SetKey(KeyCode key, bool held)
		{
			if (held)
				next.Add(key);
			else
				next.Remove(key);
		}

		internal static void NextFrame()
		{
			down = nextHeld && !held;
			up = held && !nextHeld;
			held = nextHeld;
			mouse = nextMouse;
			last = keys;
			keys = new HashSet<KeyCode>(next);
		}
		internal static void Reset()
		{
			mouse = nextMouse = Vector3.zero;
			held = nextHeld = down = up = false;
			keys.Clear();
			last.Clear();
			next.Clear();
		}

		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Buttons other than 0 always give false here, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !last.Contains(key); }
		/// <summary>
		/// The value jumps straight to -1, 0 or 1 from the arrow keys, without Unity's smoothing.
		/// An unknown axis gives 0 here, where Unity throws.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			if (axisName == "Horizontal")
				return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
			if (axisName == "Vertical")
				return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
			return 0;
		}
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }
	}
}
