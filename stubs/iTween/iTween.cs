// Stands in for the iTween tweening library: each MoveTo/ScaleTo/RotateTo/FadeTo is an iTween component on the tweened object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	char kind;
	Hashtable args;
	float time = 1f, delay, elapsed, last;
	string ease, done;
	GameObject doneTarget;
	bool local, pingpong, realTime, running;
	Vector3 from, to;
	Renderer[] renderers;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, 'm'); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, 's'); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, 'r'); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, 'f'); }

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			t.Finish();
	}

	static void Launch(GameObject target, Hashtable h, char kind)
	{
		Hashtable a = new Hashtable(h, StringComparer.OrdinalIgnoreCase);
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = a;
		// A "speed" argument, which iTween turns into a duration, is not read; without "time" the
		// tween takes 1 s.
		if (a.Contains("time"))
			t.time = Convert.ToSingle(a["time"]);
		if (a.Contains("delay"))
			t.delay = Convert.ToSingle(a["delay"]);
		// With no easetype the tween is linear (see Ease); iTween's own default ease is
		// easeOutExpo.
		t.ease = Convert.ToString(a["easetype"]);
		// Only pingpong repeats; iTween's "loop" type, which starts over each time, plays once
		// here.
		t.pingpong = string.Equals(Convert.ToString(a["looptype"]), "pingpong", StringComparison.OrdinalIgnoreCase);
		t.local = true.Equals(a["islocal"]);
		t.realTime = true.Equals(a["ignoretimescale"]);
		// Only oncomplete is sent, and with no argument: oncompleteparams, onstart and onupdate,
		// which iTween handles, are not read.
		t.done = a["oncomplete"] as string;
		t.doneTarget = a.Contains("oncompletetarget") ? (GameObject)a["oncompletetarget"] : target;
		t.last = Time.realtimeSinceStartup;
	}

	void Finish()
	{
		enabled = false;
		Destroy(this);
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		elapsed += realTime ? now - last : Time.deltaTime;
		last = now;
		if (elapsed < delay)
			return;
		if (!running)
			Begin();
		float p = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		if (p < 1f)
		{
			float e = Ease(ease, p);
			Set(new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e));
			return;
		}
		Set(to);
		if (pingpong)
		{
			Vector3 v = from;
			from = to;
			to = v;
			elapsed = delay;
			return;
		}
		Finish();
		if (done != null && doneTarget != null)
			doneTarget.SendMessage(done);
	}

	// After the delay: a running tween of the same kind on this object gives way, and the start value is taken.
	void Begin()
	{
		running = true;
		foreach (iTween t in GetComponents<iTween>())
			if (t != this && t.enabled && t.running && t.kind == kind)
				t.Finish();
		if (kind == 'f')
		{
			renderers = GetComponentsInChildren<Renderer>();
			from = new Vector3(renderers.Length > 0 ? renderers[0].material.color.a : 1f, 0, 0);
			to = new Vector3(Convert.ToSingle(args["alpha"]), 0, 0);
			return;
		}
		from = Get();
		to = args.Contains("position") ? (Vector3)args["position"] : from;
		if (args.Contains("x"))
			to.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y"))
			to.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z"))
			to.z = Convert.ToSingle(args["z"]);
		if (kind == 'r')
			from = new Vector3(to.x - Turn(to.x - from.x), to.y - Turn(to.y - from.y), to.z - Turn(to.z - from.z));
	}

	// The shortest way round: an angle difference brought into -180..180.
	static float Turn(float d)
	{
		return ((d % 360f) + 540f) % 360f - 180f;
	}

	Vector3 Get()
	{
		if (kind == 's')
			return transform.localScale;
		if (kind == 'r')
			return local ? transform.localEulerAngles : transform.eulerAngles;
		return local ? transform.localPosition : transform.position;
	}

	void Set(Vector3 v)
	{
		if (kind == 'f')
		{
			foreach (Renderer r in renderers)
			{
				Color c = r.material.color;
				c.a = v.x;
				r.material.color = c;
			}
		}
		else if (kind == 's')
			transform.localScale = v;
		else if (kind == 'r')
		{
			if (local)
				transform.localEulerAngles = v;
			else
				transform.eulerAngles = v;
		}
		else if (local)
			transform.localPosition = v;
		else
			transform.position = v;
	}

	// Eased fraction for t in 0..1 by iTween's ease names (any case); an empty or unknown name is linear.
	internal static float Ease(string name, float t)
	{
		switch (name.ToLowerInvariant())
		{
			case "easeinquad": return t * t;
			case "easeoutquad": return t * (2f - t);
			case "easeinoutquad": return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case "easeinsine": return 1f - (float)Math.Cos(t * Math.PI / 2);
			case "easeoutsine": return (float)Math.Sin(t * Math.PI / 2);
			case "easeinexpo": return (float)Math.Pow(2, 10 * (t - 1));
			case "easeoutexpo": return 1f - (float)Math.Pow(2, -10 * t);
			case "easeinoutexpo": return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : 1f - (float)Math.Pow(2, 10 - 20 * t) / 2;
			case "easeoutback": t -= 1f; return 1f + t * t * (2.70158f * t + 1.70158f);
			case "easeoutelastic": return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3)) + 1f;
			case "easeoutbounce":
				if (t < 1 / 2.75f) return 7.5625f * t * t;
				if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
		}
		return t;
	}
}
