/*
 * Wraps this object's AudioSource behind a static instance so other scripts can start, stop, query
 * and re-pitch the music.
 */
using UnityEngine;

public class Music : MonoBehaviour {
	
	public static Music SP;

	void Start () {
	SP = this;
	}
	
	public void StartMusic()
	{
		audio.Play();
	}
	
	public void StopMusic()
	{
		audio.Stop();
	}
	
	public bool IsPlaying()
	{
		return audio.isPlaying;
	}
	
	public void SetPitch(float x)
	{
		audio.pitch =  x;
	}
}
