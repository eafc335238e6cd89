// Stand-in for Unity's legacy animation: named clips with a length the host gives, played and queued.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public class AnimationState {
	public string name;
	public float speed = 1;
	internal float length;
}

public class Animation : Behaviour, IEnumerable {
	List<AnimationState> states = new List<AnimationState>();
	float end;
	// The host gives the clips that the scene would hold.
	public void AddClip(string name, float seconds) { states.Add(new AnimationState { name = name, length = seconds }); }
	internal AnimationState this[string name] => states.Find(s => s.name == name);
	public IEnumerator GetEnumerator() => states.GetEnumerator();
	// Runs for the clip's length at its speed; a queued clip starts when the current one ends.
	public void Play(string animation) { AnimationState s = this[animation]; if (s != null) end = Time.time + s.length / s.speed; }
	public void PlayQueued(string animation) { AnimationState s = this[animation]; if (s != null) end = Mathf.Max(end, Time.time) + s.length / s.speed; }
	public bool isPlaying => Time.time < end;
}

}
