// Stands in for Unity's Animation and Animator: they keep which clip or state plays, nothing moves.
namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		public string playing;
		string queued;

		public bool Play(string animation)
		{
			playing = animation;
			queued = null;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }

		// clips have no length here: a queued clip follows in the next Update
		public void CrossFadeQueued(string animation)
		{
			if (playing == null)
			{
				Play(animation);
			}
			else
			{
				queued = animation;
			}
		}

		void Update()
		{
			if (queued != null)
			{
				Play(queued);
			}
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		public int state = -1;

		public void Play(int stateNameHash) { state = stateNameHash; }
	}
}
