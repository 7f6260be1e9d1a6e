// Stands in for UnityEngine.Resources and TextAsset: assets the host registers by path.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>
		/// Not part of Unity: Load finds only assets registered here, not files in Resources
		/// folders.
		/// </summary>
		public static void Register(string path, Object asset) { assets[path] = asset; }
		public static Object Load(string path) { Object o; return assets.TryGetValue(path, out o) ? o : null; }
		internal static void Clear()
		{
			foreach (Object o in assets.Values)
				o.dead = true;
			assets.Clear();
		}
	}

	public class TextAsset : Object
	{
		byte[] data;
		public TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			data = bytes;
		}
		public byte[] bytes { get { return data; } }
	}
}
