// Stands in for UnityEngine.Screen and Resolution: a fixed 1280x720 screen.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static Resolution currentResolution { get { return new Resolution { width = 1280, height = 720 }; } }
	}
}
