// Stands in for Unity's ParticleSystem: it keeps whether it plays and how many particles it emitted.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public float emissionRate = 10, startSize = 1;
		public int emitted;
		public bool isPlaying;
		float due;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Emit(int count) { emitted += count; }

		void Update()
		{
			if (isPlaying)
			{
				due += emissionRate * Time.deltaTime;
				int n = (int)(due + 1e-4f);
				emitted += n;
				due -= n;
			}
		}
	}
}
