/*
 * Shows the countdown object only while its Count animation plays and parks it at (99,99,99)
 * otherwise; Beep and Beepend play its two clips, and SP exposes the instance.
 */
using UnityEngine;

public class Countdown : MonoBehaviour {

	public AudioClip beep;
	public AudioClip beepend;
	public static Countdown SP;
	public bool countdown = false;
	
	private Vector3 pos;
	
	
	void Awake()
	{
		SP = this;
		pos = transform.position;
	}
	
	public void CountdownAnimation()
	{
		animation["Count"].wrapMode = WrapMode.Once;
		animation.Play("Count");
	}
	
	public void Update()
	{
		if(animation.isPlaying)
			transform.position = pos;
		else
			transform.position = new Vector3(99,99,99);
	}
	
	void Beep()
	{
		audio.PlayOneShot(beep);
	}
	
	void Beepend()
	{
		audio.PlayOneShot(beepend);
	}
}
