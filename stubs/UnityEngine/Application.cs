// Stands in for UnityEngine.Application: level loading, quit, URLs and the save folder.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static string dataPath;

		public static bool isEditor { get { return false; } }
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static string persistentDataPath
		{
			get
			{
				// Unlike Unity's per-platform folder, this path comes from GAME_DATA or a temp
				// folder, created on first read.
				if (dataPath == null)
				{
					dataPath = Environment.GetEnvironmentVariable("GAME_DATA");
					if (string.IsNullOrEmpty(dataPath))
						dataPath = Path.Combine(Path.GetTempPath(), "game-data");
					Directory.CreateDirectory(dataPath);
				}
				return dataPath;
			}
		}

		public static void LoadLevel(string name) { Engine.pendingLoad = name; }
		public static void LoadLevel(int index)
		{
			if (index >= 0 && index < Engine.scenes.Count)
				Engine.pendingLoad = Engine.scenes[index].Key;
			else
				Debug.LogError("Level " + index + " couldn't be loaded.");
		}
		public static void Quit() { Engine.quit = true; }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}
}
