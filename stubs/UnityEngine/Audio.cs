// Stands in for Unity's audio: AudioSource, AudioClip and AudioListener keep state only; no sound is made.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, maxDistance = 500;
		public bool loop, playOnAwake = true;
		bool playing;
		float end;

		// isPlaying holds from Play until the clip's length has passed in scaled time, unless it loops
		public bool isPlaying => playing && (loop || Time.time < end);

		public void Play() { PlayDelayed(0); }
		public void PlayDelayed(float delay)
		{
			playing = clip != null;
			end = playing ? Time.time + delay + clip.length : 0;
		}
		public void Stop() { playing = false; }

		void OnEnable()
		{
			if (playOnAwake)
			{
				Play();
			}
		}

		void OnDisable() { Stop(); }
	}
}
