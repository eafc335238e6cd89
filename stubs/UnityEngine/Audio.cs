// Stand-in for Unity's audio: clips with a length the host gives, sources that play for that long.
namespace UnityEngine {

public class AudioClip : Object {
	public float length { get; private set; }
	// The host makes the clips that the scene would hold.
	public static AudioClip Create(string name, float seconds) => new AudioClip { name = name, length = seconds };
}

public class AudioSource : Behaviour {
	public AudioClip clip;
	public float volume = 1;
	float end;
	public void Play() { end = clip == null ? 0 : Time.time + clip.length; }
	// Until the clip's length has passed in scaled time.
	public bool isPlaying => Time.time < end;
}

}
