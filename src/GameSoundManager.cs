using UnityEngine;

public class GameSoundManager : MonoBehaviour
{
	public AudioSource		source;
	public AudioSource		loop;
	
	static	public	AudioSource	INSTANT;
	static	public	AudioSource	LOOP;
	
	public	AudioClip[]		sounds;
	
	public	float			frequenceMin;
	public float			frequenceMax;
	
	public	static	bool	slow;
	
	float					next;
	
	// Use this for initialization
	void	Start()
	{
		INSTANT = source;
		LOOP = loop;
		
		setNextSound();
	}
	
	void	setNextSound()
	{
		next = Time.time + Random.Range(frequenceMin, frequenceMax);
	}
	
	// Update is called once per frame
	void	Update()
	{
		// Ambient clips are spaced by a random interval and never overlap.
		if (next < Time.time && !source.isPlaying)
		{
			setNextSound();
			
			// The int Range excludes the top, so Length lets every clip in sounds be chosen.
			source.clip = sounds[Random.Range(0, sounds.Length)];
			source.Play();
		}
		
		if (slow)
		{
			// In slow motion both sources fade out at 10 volume per second; OnNormal restores them
			// at once.
			if (LOOP.volume > 0)
				LOOP.volume -= (Time.deltaTime) * 10f;
			
			if (INSTANT.volume > 0)
				INSTANT.volume -= (Time.deltaTime) * 10f;
		}
	}
	
	static	public	void	OnSlow()
	{
		slow = true;
	}
	
	static	public	void	OnNormal()
	{
		slow = false;
		
		LOOP.volume = 1f;
		
		INSTANT.volume = 1f;
	}
}
