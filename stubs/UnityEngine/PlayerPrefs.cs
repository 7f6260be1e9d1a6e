// Stands in for UnityEngine.PlayerPrefs: a text file in persistentDataPath, written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Only int and float values exist here. Unity's PlayerPrefs also stores strings and offers
	/// HasKey, DeleteKey and Save.
	/// </summary>
	public static class PlayerPrefs
	{
		static SortedDictionary<string, object> prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static SortedDictionary<string, object> Prefs
		{
			get
			{
				if (prefs == null)
					Load();
				return prefs;
			}
		}

		// one "key<TAB>i|f<TAB>value" a line
		internal static void Load()
		{
			prefs = new SortedDictionary<string, object>(StringComparer.Ordinal);
			if (!File.Exists(FilePath))
				return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] p = line.Split('\t');
				if (p.Length == 3)
					prefs[p[0]] = p[1] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture) : (object)float.Parse(p[2], CultureInfo.InvariantCulture);
			}
		}

		static void Set(string key, object value)
		{
			Prefs[key] = value;
			Save();
		}

		static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> e in Prefs)
				lines.Add(e.Key + "\t" + (e.Value is int ? "i" : "f") + "\t" + Text(e.Value));
			File.WriteAllLines(FilePath, lines);
		}

		static string Text(object v) { return v is float f ? f.ToString("R", CultureInfo.InvariantCulture) : v.ToString(); }

		public static int GetInt(string key, int defaultValue = 0) { object v; return Prefs.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { object v; return Prefs.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void DeleteAll()
		{
			Prefs.Clear();
			Save();
		}

		public static IEnumerable<KeyValuePair<string, string>> Entries
		{
			get
			{
				foreach (KeyValuePair<string, object> e in Prefs)
					yield return new KeyValuePair<string, string>(e.Key, Text(e.Value));
			}
		}
	}
}
