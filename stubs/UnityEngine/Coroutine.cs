// Stands in for UnityEngine's Coroutine and WaitForSeconds (run by Engine).
namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
