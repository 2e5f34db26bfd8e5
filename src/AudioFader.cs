/*
 * Plays the clip as a fading loop: the start message raises a flag and launches the Fade
 * coroutine, and the stop message only clears the flag so the running coroutine fades down and
 * stops.
 */
using UnityEngine;
using System.Collections;

public class AudioFader : MonoBehaviour
{
	public AudioClip clip;
	public float maxVolume;
	
	private bool rampup;

	void Start ()
	{
	}
	
	public void Message_StartAudioLoop ()
	{
		rampup = true;
		// If the loop is already playing, the running coroutine reads the new flag and ramps back
		// up.
		if (audio.isPlaying)
			return;
  		
		StartCoroutine (Fade ());
	}

	public void Message_StopAudioLoop ()
	{
		rampup = false;
	}
	
	IEnumerator Fade ()
	{	
		// Starting just above 0.01 keeps the while loop from ending on its first check when the
		// volume was zero.
		audio.volume = audio.volume > 0.011f ? audio.volume : 0.011f;
		audio.clip = clip;
		audio.loop = true;
		audio.Play ();
		while (audio.volume > 0.01f) {
			if (rampup && audio.volume < maxVolume)
				audio.volume += Time.deltaTime * 10f;
			if (!rampup)
				audio.volume -= Time.deltaTime * 1f;
			
			yield return 0;
		}
		audio.volume = 0;
		audio.Stop ();
		audio.loop = false;
	}
}
