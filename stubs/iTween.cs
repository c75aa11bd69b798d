// Stand-in for the iTween tweening library: each tween is an iTween component on its object, run by the player loop with Time.deltaTime.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutExpo }
	public enum LoopType { none, loop, pingPong }
	enum Kind { Move, Scale, Value }

	Kind kind;
	Dictionary<string, object> args;
	float time, delay, elapsed;
	EaseType ease;
	LoopType loop;
	bool begun, backwards, stopped;
	Vector3 amount, start, last;   // MoveBy
	Vector3 scaleFrom;        // ScaleTo
	object from, to;          // ValueTo

	public static Hashtable Hash(params object[] args) {
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>Adds x/y/z to the world position over "time"; other moves of the object meanwhile add to it.</summary>
	public static void MoveBy(GameObject target, Hashtable args) => Launch(target, args, Kind.Move);
	/// <summary>Scales to x/y/z; axes not given keep their scale.</summary>
	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Scale);
	/// <summary>Sends "onupdate" each frame with a float, Vector2, Vector3 or Color going from "from" to "to".</summary>
	public static void ValueTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Value);

	/// <summary>Removes every tween on the object at once.</summary>
	public static void Stop(GameObject target) {
		foreach (var t in target.GetComponents<iTween>()) {
			t.stopped = true;
			Destroy(t);
		}
	}

	static void Launch(GameObject target, Hashtable hash, Kind kind) {
		var t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in hash) t.args[e.Key.ToString()] = e.Value;
		t.time = t.Float("time", 1);
		t.delay = t.Float("delay", 0);
		t.ease = t.Enum("easetype", EaseType.easeOutExpo);
		t.loop = t.Enum("looptype", LoopType.none);
	}

	void Update() {
		if (stopped) return;
		if (!begun) {
			delay -= Time.deltaTime;
			if (delay > 0) return;
			Begin();
		}
		elapsed += Time.deltaTime;
		bool finished = false;
		if (elapsed >= time - 1e-5f) {
			if (loop == LoopType.none) finished = true;
			else {
				Apply(backwards ? 0 : 1);
				elapsed = time > 0 ? elapsed - time : 0;
				if (loop == LoopType.pingPong) backwards = !backwards;
				else Apply(0);   // loop: back to the start
			}
		}
		float f = finished ? 1 : time > 0 ? elapsed / time : 1;
		Apply(finished ? 1 : Ease(backwards ? 1 - f : f));
		if (!finished) return;
		stopped = true;
		Destroy(this);
		if (Get("oncomplete") is string message) Target("oncompletetarget").SendMessage(message, Get("oncompleteparams"));
	}

	void Begin() {
		begun = true;
		switch (kind) {
			case Kind.Move: amount = new Vector3(Float("x", 0), Float("y", 0), Float("z", 0)); start = last = transform.position; break;
			case Kind.Scale: scaleFrom = transform.localScale; break;
			case Kind.Value: from = Get("from"); to = Get("to"); break;
		}
	}

	// Puts the tween at eased progress p (0 start, 1 end).
	void Apply(float p) {
		switch (kind) {
			case Kind.Move:
				// Each moved axis goes to start + amount * p; what others moved since last frame shifts the start.
				Vector3 pos = transform.position;
				if (amount.x != 0) { start.x += pos.x - last.x; pos.x = start.x + amount.x * p; }
				if (amount.y != 0) { start.y += pos.y - last.y; pos.y = start.y + amount.y * p; }
				if (amount.z != 0) { start.z += pos.z - last.z; pos.z = start.z + amount.z * p; }
				transform.position = pos;
				last = transform.position;
				break;
			case Kind.Scale:
				Vector3 s = transform.localScale;
				if (args.ContainsKey("x")) s.x = scaleFrom.x + (Float("x", 0) - scaleFrom.x) * p;
				if (args.ContainsKey("y")) s.y = scaleFrom.y + (Float("y", 0) - scaleFrom.y) * p;
				if (args.ContainsKey("z")) s.z = scaleFrom.z + (Float("z", 0) - scaleFrom.z) * p;
				transform.localScale = s;
				break;
			case Kind.Value:
				if (Get("onupdate") is string message) Target("onupdatetarget").SendMessage(message, Value(p));
				break;
		}
	}

	object Value(float p) {
		switch (from) {
			case Vector2 a: var b = (Vector2)to; return new Vector2(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p);
			case Vector3 a3: return Vector3.LerpUnclamped(a3, (Vector3)to, p);
			case Color c: var d = (Color)to; return new Color(c.r + (d.r - c.r) * p, c.g + (d.g - c.g) * p, c.b + (d.b - c.b) * p, c.a + (d.a - c.a) * p);
			default: float x = Convert.ToSingle(from), y = Convert.ToSingle(to); return x + (y - x) * p;
		}
	}

	float Ease(float f) => ease == EaseType.easeOutExpo ? 1 - (float)Math.Pow(2, -10 * f) : f;

	object Get(string key) => args.TryGetValue(key, out var v) ? v : null;
	float Float(string key, float fallback) => Get(key) is object v ? Convert.ToSingle(v) : fallback;
	GameObject Target(string key) => Get(key) as GameObject ?? gameObject;

	T Enum<T>(string key, T fallback) where T : struct {
		object v = Get(key);
		if (v is T t) return t;
		return v is string s && System.Enum.TryParse(s, true, out T parsed) ? parsed : fallback;
	}
}
