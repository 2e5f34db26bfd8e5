using UnityEngine;

public class Manager_AudioEffects : MonoBehaviour
{
	public enum AudioClips
	{
		Click,
		CloudFades,
		Rain,
		StageEnds,
		StageEndsDeath,
		Thunder,
		TreeSprouts,
		TreeUnsprouts,
		TsuyuHit,
		TsuyuHitLanding,
		TsuyuJumpBackwards,
		TsuyuJumpForwards,
		TsuyuJumpLanding,
		TsuyuSteps,
		YakCollides,
		YakEatsTree,
		YakShouts,
		YakSkids,
		YakSteps
	};

	// One clip per AudioClips name, in its order.
	public AudioClip[] clips;

	#region Singelton
	private static Manager_AudioEffects sInstance = null;

	public static Manager_AudioEffects Instance
	{
		get
		{
			if(sInstance == null)
				sInstance = FindObjectOfType(typeof(Manager_AudioEffects)) as Manager_AudioEffects;

			if(sInstance == null)
				Debug.Log ("Could not locate an Manager_AudioEffects object. Not needed in this scene?");

			return sInstance;
		}
	}
	#endregion

	#region Public Methods

	// Plays the clip once at the owner's place, at the volume of the options' FX scroller.
	public void AudioEvent (GameObject owner, AudioClips clip)
	{
		AudioSource.PlayClipAtPoint(clips[(int)clip], owner.transform.position, PlayerPrefs.GetInt("VolumeFX", 10) / 10f);
	}

	// The owner's AudioFader loops the clip, fading it in, then out.
	public void StartAudioLoop (GameObject owner, AudioClips clip)
	{
		owner.GetComponent<AudioFader>().clip = clips[(int)clip];
		owner.SendMessage("Message_StartAudioLoop");
	}

	public void StopAudioLoop (GameObject owner)
	{
		owner.SendMessage("Message_StopAudioLoop");
	}
	#endregion
}
