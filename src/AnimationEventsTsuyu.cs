/*
 * Handles the "Step" animation events by playing a Tsuyu footstep sound and a tiny dust cloud for
 * this object.
 */
using UnityEngine;

public class AnimationEventsTsuyu : MonoBehaviour
{	
	public void Step (AnimationEvent animEvent){
		Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.TsuyuSteps);
		Manager_VisualEffects.Instance.VFXEvent(gameObject, Manager_VisualEffects.VFX.TinyDustCloud);
	}
	
}
