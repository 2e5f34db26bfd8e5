/*
 * Plays a Yak footstep sound and tiny dust cloud on each "Step" event, and lets callers set the
 * playback speed of this object's run clip.
 */
using UnityEngine;

public class AnimationEventsYak : MonoBehaviour
{	
	public void Step (AnimationEvent animEvent){
		Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.YakSteps);
		Manager_VisualEffects.Instance.VFXEvent(gameObject, Manager_VisualEffects.VFX.TinyDustCloud);
	}
	
	public void SetRunAnimationSpeed(float s){
		animation["run"].speed=s;
	}
}
