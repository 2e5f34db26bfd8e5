/*
 * Plays the scene's music at the saved volume and can resume it from a stored playback position.
 * When a position is loaded, the global listener starts muted and fades up over about one second
 * of scaled time. Messages store the position and fade the listener out, or recompute the clip
 * volume from the setting and the pause factor.
 */
using UnityEngine;
using System.Collections;

public class MusicStateController : MonoBehaviour 
{
	public bool LoadStateOnStart;
	public bool LoadTutorialStateOnStart;
	
	private float optionsVolume;
	private float pauseVolume = 1.0f;
	
	private float softMusic = 0.5f;
	
	private float smooth = 1;

	void Start ()
	{
		AudioListener.volume = 0;
		if(LoadStateOnStart)
		{
			// Playback resumes at the stored time, or 50 s if none is stored, and the key is reset
			// to 50 for the next load.
			audio.time = PlayerPrefs.GetFloat("AudioTime",50);
			PlayerPrefs.SetFloat("AudioTime",50);
		}
		if(LoadTutorialStateOnStart)
		{
			audio.time = PlayerPrefs.GetFloat("TutorialAudioTime");
			PlayerPrefs.SetFloat("TutorialAudioTime",0);
		}
		if(LoadStateOnStart || LoadTutorialStateOnStart)
		{
			StartCoroutine("FadeInAudio");
		}
		else
		{
			AudioListener.volume = 1;
		}
		// The stored setting is divided by 10 and halved, so a setting of 8 gives 0.4.
		optionsVolume = ((float)PlayerPrefs.GetInt("VolumeMusic", 10)/10)*softMusic;
		audio.volume = optionsVolume;
		audio.Play();
	}

	IEnumerator FadeInAudio()
	{
		while(AudioListener.volume < 1)
		{
			AudioListener.volume = AudioListener.volume + Time.deltaTime*smooth < 1 ? AudioListener.volume + Time.deltaTime*smooth : 1;
			yield return 0;
		}
	}
	
	IEnumerator FadeOutAudio()
	{
		while(AudioListener.volume > 0)
		{
			AudioListener.volume = AudioListener.volume - Time.deltaTime*smooth > 0 ? AudioListener.volume - Time.deltaTime*smooth : 0;
			yield return 0;
		}
	}

	private void Message_FadeOutAudio()
	{
		StartCoroutine("FadeOutAudio");
	}
	
	private void Message_SaveMusicState()
	{
		PlayerPrefs.SetFloat("AudioTime",audio.time+1.5f);
		StartCoroutine("FadeOutAudio");
	}

	private void Message_SaveTutorialMusicState()
	{
		PlayerPrefs.SetFloat("TutorialAudioTime",audio.time+1.5f);
		StartCoroutine("FadeOutAudio");
	}
	
	private void Message_SaveDefaultMusicState()
	{
		PlayerPrefs.SetFloat("AudioTime",50);
		StartCoroutine("FadeOutAudio");
	}

	private void Message_OptionsUpdated()
	{
		optionsVolume = ((float)PlayerPrefs.GetInt("VolumeMusic", 10)/10)*softMusic;
		// Pausing halves the volume, so a setting of 8 plays at 0.4 normally and at 0.2 while
		// paused.
		audio.volume = optionsVolume*pauseVolume;
	}

	private void Message_EnterPause()
	{
		pauseVolume = 0.5f;
		Message_OptionsUpdated();
	}

	private void Message_ExitPause()
	{
		pauseVolume = 1.0f;
		Message_OptionsUpdated();
	}
}
