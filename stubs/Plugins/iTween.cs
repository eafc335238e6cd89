// Stands in for iTween, the tweening library: each tween is a component on the tweened object,
// advanced by scaled time in Update. Tweens on one object run side by side.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { easeOutBounce }

	enum Kind { Move, Rotate, Scale, Color }

	Kind kind;
	Vector3 from, to;
	Color fromColor, toColor;
	float time = 1f, speed, delay, t;
	bool local, bounce, started;
	string onComplete;
	GameObject onCompleteTarget;

	// A table of alternating keys and values.
	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args) { Add(target, Kind.Move, args); }
	public static void RotateTo(GameObject target, Vector3 euler, float time) { Add(target, Kind.Rotate, Hash("position", euler, "time", time)); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Add(target, Kind.Scale, Hash("position", scale, "time", time)); }
	// Tweens the colour of the object's renderer material.
	public static void ColorTo(GameObject target, Hashtable args) { Add(target, Kind.Color, args); }

	// Keys are read case-insensitively; time is in seconds, speed in units per second.
	static void Add(GameObject target, Kind kind, Hashtable args) {
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry d in args) h[d.Key] = d.Value;
		iTween tw = target.AddComponent<iTween>();
		tw.kind = kind;
		if (h.Contains("position")) tw.to = (Vector3)h["position"];
		if (h.Contains("color")) tw.toColor = (Color)h["color"];
		if (h.Contains("time")) tw.time = Convert.ToSingle(h["time"]);
		if (h.Contains("speed")) tw.speed = Convert.ToSingle(h["speed"]);
		if (h.Contains("delay")) tw.delay = Convert.ToSingle(h["delay"]);
		tw.local = h.Contains("islocal") && (bool)h["islocal"];
		tw.bounce = h.Contains("easetype") && (EaseType)h["easetype"] == EaseType.easeOutBounce;
		tw.onComplete = h["oncomplete"] as string;
		tw.onCompleteTarget = h["oncompletetarget"] as GameObject ?? target;
	}

	// Stops every running tween.
	public static void Stop() {
		foreach (iTween tw in PlayerLoop.Active<iTween>()) {
			tw.enabled = false;
			Destroy(tw);
		}
	}

	// Puts the object at percent (0 to 1) of the length of the polyline through the points.
	public static void PutOnPath(GameObject target, Transform[] path, float percent) {
		float length = 0;
		for (int i = 1; i < path.Length; i++) length += Vector3.Distance(path[i - 1].position, path[i].position);
		float left = Mathf.Clamp01(percent) * length;
		Vector3 p = path[0].position;
		for (int i = 1; i < path.Length; i++) {
			float d = Vector3.Distance(path[i - 1].position, path[i].position);
			if (left <= d) {
				p = d > 0 ? Vector3.Lerp(path[i - 1].position, path[i].position, left / d) : path[i].position;
				break;
			}
			left -= d;
			p = path[i].position;
		}
		target.transform.position = p;
	}

	// An editor gizmo: draws nothing here.
	public static void DrawPath(Transform[] path) { }

	void Update() {
		t += Time.deltaTime;
		if (t < delay) return;
		if (!started) {
			// The tween starts from where the object is when its delay ends.
			started = true;
			if (kind == Kind.Move) from = local ? transform.localPosition : transform.position;
			if (kind == Kind.Rotate) {
				from = transform.rotation.eulerAngles;
				to = from + new Vector3(Turn(to.x - from.x), Turn(to.y - from.y), Turn(to.z - from.z));
			}
			if (kind == Kind.Scale) from = transform.localScale;
			if (kind == Kind.Color && renderer) fromColor = renderer.material.color;
			if (speed > 0) time = Vector3.Distance(from, to) / speed;
		}
		float p = time > 0 ? Mathf.Min((t - delay) / time, 1f) : 1f;
		float e = bounce ? Bounce(p) : p;
		Vector3 v = from + (to - from) * e;
		if (kind == Kind.Move && local) transform.localPosition = v;
		else if (kind == Kind.Move) transform.position = v;
		else if (kind == Kind.Rotate) transform.rotation = Quaternion.Euler(v);
		else if (kind == Kind.Scale) transform.localScale = v;
		else if (renderer) renderer.material.color = Color.Lerp(fromColor, toColor, e);
		if (p < 1f) return;
		enabled = false;
		Destroy(this);
		if (onComplete != null && onCompleteTarget != null) onCompleteTarget.SendMessage(onComplete);
	}

	// The shortest turn for an angle difference, in -180..180.
	static float Turn(float d) {
		d %= 360f;
		return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
	}

	// Falls to the end and bounces three times on it.
	static float Bounce(float p) {
		const float k = 7.5625f, w = 2.75f;
		if (p < 1f / w) return k * p * p;
		if (p < 2f / w) { p -= 1.5f / w; return k * p * p + 0.75f; }
		if (p < 2.5f / w) { p -= 2.25f / w; return k * p * p + 0.9375f; }
		p -= 2.625f / w;
		return k * p * p + 0.984375f;
	}
}
