// Stands in for UnityEngine.Random: a seedable System.Random (reseeded to 0 by Engine.Reset through GUI.ResetState).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random r = new System.Random(0);
		static int s;

		public static int seed { get { return s; } set { s = value; r = new System.Random(value); } }
		public static float Range(float min, float max) => min + (max - min) * (float)r.NextDouble();
		public static int Range(int min, int max) => max <= min ? min : r.Next(min, max);
	}
}
