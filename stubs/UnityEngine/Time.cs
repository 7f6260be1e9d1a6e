// Stands in for UnityEngine.Time: one frame is 0.02 s of real time, scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Engine.inFixed ? 0.02f : (float)(0.02 * Engine.timeScale); } }
		public static float time { get { return (float)Engine.time; } }
		public static float realtimeSinceStartup { get { return (float)Engine.realTime; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
	}
}
