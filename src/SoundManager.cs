/*
 * Keeps the first SoundManager to wake as the shared instance and plays one of three assigned
 * clips on request. Each request swaps the clip on this object's AudioSource and plays it, so a
 * new sound replaces whatever that source was playing.
 */
using UnityEngine;

/// <summary>
/// Plays the round's own clips on this object's AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour 
{
	public AudioClip timeIncrementClip;
	public AudioClip cheerClip;
	public AudioClip gameOverClip;
	
	private static SoundManager sharedInstance;
	
	void Awake () 
	{
		if (sharedInstance == null) 
		{
			sharedInstance = this;
		}
	}
	
	public static SoundManager SharedController() 
	{
		return sharedInstance;
	}
	
	public void PlayTimeIncrementSound()
	{
		Play(timeIncrementClip);
	}
	
	public void PlayCheerSound()
	{
		Play(cheerClip);
	}
	
	public void PlayGameOverSound()
	{
		Play(gameOverClip);
	}
	
	void Play(AudioClip clip)
	{
		AudioSource source = GetComponent<AudioSource>();
		source.clip = clip;
		source.Play();
	}
}
