// Stands in for Unity's immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle): it records what OnGUI draws
// and takes the host's typed text and button taps.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		// host side: the text the next TextField returns, the label of the button tapped for the next OnGUI pass,
		// and what the last OnGUI pass drew ("Box: text", "Label: text", "Field: text", "Button: label")
		public static string typedText, tapLabel;
		public static List<string> shown = new List<string>();
		public static bool changed;
		static GUISkin s;
		static string tap;

		public static GUISkin skin { get { if (s == null) s = new GUISkin(); return s; } set { s = value; } }

		public static void Box(Rect position, string text) { shown.Add("Box: " + text); }

		internal static bool Tapped(string label)
		{
			if (tap != label)
			{
				return false;
			}
			tap = null;
			return true;
		}

		internal static void NewFrame()
		{
			shown.Clear();
			changed = false;
			tap = tapLabel;
			tapLabel = null;
		}

		// also resets the other global state of E2's part
		internal static void ResetState()
		{
			typedText = tapLabel = null;
			s = null;
			NewFrame();
			AudioListener.volume = 1;
			Random.seed = 0;
		}
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void Space(float pixels) { }
		public static GUILayoutOption Width(float width) => new GUILayoutOption { width = width };
		public static GUILayoutOption Height(float height) => new GUILayoutOption { height = height };

		public static void Label(string text, params GUILayoutOption[] options) { GUI.shown.Add("Label: " + text); }

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			if (GUI.typedText != null)
			{
				text = GUI.typedText;
				GUI.typedText = null;
				GUI.changed = true;
			}
			GUI.shown.Add("Field: " + text);
			return text;
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			GUI.shown.Add("Button: " + text);
			return GUI.Tapped(text);
		}
	}

	public sealed class GUILayoutOption
	{
		internal float width, height;
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle(), button = new GUIStyle(), label = new GUIStyle(), textField = new GUIStyle();
	}

	public class GUIStyle
	{
		public int fontSize;
	}
}
