// Stand-in for the iTween tweening plug-in (not iTween's code; written from the game's calls):
// moves, rotates and scales an object over time, then sends "oncomplete" to "oncompletetarget".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutSine, easeInBack, easeInOutBounce }	// all eased linearly

	string kind;
	Hashtable args;
	bool local, started, done;
	float delay, duration, elapsed;
	Vector3 from, end, target;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "position", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotation", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>()) {
			if (old.kind == kind && !old.done) {
				old.done = true;
				old.enabled = false;
				Destroy(old);
			}
		}
		Hashtable a = new Hashtable();
		foreach (DictionaryEntry e in args)
			a[e.Key.ToString().ToLowerInvariant()] = e.Value;
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = a;
		t.local = a["islocal"] != null && Convert.ToBoolean(a["islocal"]);
		t.delay = Num(a, "delay", 0f);
	}

	static float Num(Hashtable a, string key, float fallback)
	{
		return a[key] != null ? Convert.ToSingle(a[key]) : fallback;
	}

	Vector3 Value
	{
		get {
			if (kind == "position")
				return local ? transform.localPosition : transform.position;
			if (kind == "rotation")
				return local ? transform.localEulerAngles : transform.eulerAngles;
			return transform.localScale;
		}
		set {
			if (kind == "position") {
				if (local) transform.localPosition = value; else transform.position = value;
			} else if (kind == "rotation") {
				if (local) transform.localEulerAngles = value; else transform.eulerAngles = value;
			} else
				transform.localScale = value;
		}
	}

	void Begin()
	{
		started = true;
		from = Value;
		target = args[kind] is Vector3 ? (Vector3)args[kind] : from;
		target = new Vector3(Num(args, "x", target.x), Num(args, "y", target.y), Num(args, "z", target.z));
		end = target;
		if (kind == "rotation")	// turn the short way round
			end = new Vector3(from.x + Turn(from.x, target.x), from.y + Turn(from.y, target.y), from.z + Turn(from.z, target.z));
		Vector3 d = new Vector3(end.x - from.x, end.y - from.y, end.z - from.z);
		float distance = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		if (args["time"] != null)
			duration = Num(args, "time", 1f);
		else if (args["speed"] != null)
			duration = distance / Num(args, "speed", 1f);
		else
			duration = 1f;
	}

	static float Turn(float a, float b)
	{
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	void Update()
	{
		if (done)
			return;
		if (!started) {
			delay -= Time.deltaTime;
			if (delay > 0f)
				return;
			Begin();
			elapsed = -delay;	// the part of this frame past the delay
		} else
			elapsed += Time.deltaTime;
		if (elapsed < duration) {
			float k = elapsed / duration;	// every ease is linear here
			Value = new Vector3(from.x + (end.x - from.x) * k, from.y + (end.y - from.y) * k, from.z + (end.z - from.z) * k);
			return;
		}
		Value = target;
		done = true;
		Destroy(this);
		if (args["oncomplete"] != null) {
			GameObject to = args["oncompletetarget"] as GameObject;
			if (!to)
				to = gameObject;
			// Sends the message with no argument; an "oncompleteparams" entry is ignored here,
			// whereas iTween passes it to the method.
			to.SendMessage(args["oncomplete"].ToString(), SendMessageOptions.DontRequireReceiver);
		}
	}
}
