// Stands in for Unity's Animation, AnimationState and Animator: they keep which clip or state plays, nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationState
	{
		public string name;
		public float length;
	}

	public sealed class Animation : Behaviour
	{
		public string playing, queued;
		List<AnimationState> clips = new List<AnimationState>();
		float end;

		// host side: a clip's length; a clip never added has length 0
		public AnimationState AddClip(string name, float length)
		{
			AnimationState s = new AnimationState { name = name, length = length };
			clips.Add(s);
			return s;
		}

		AnimationState State(string name) => clips.Find(c => c.name == name) ?? new AnimationState { name = name };

		public bool Play(string animation)
		{
			playing = animation;
			queued = null;
			end = Time.time + State(animation).length;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }

		public AnimationState CrossFadeQueued(string animation)
		{
			if (playing == null)
			{
				Play(animation);
			}
			else
			{
				queued = animation;
			}
			return State(animation);
		}

		void Update()
		{
			if (queued != null && Time.time >= end)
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
