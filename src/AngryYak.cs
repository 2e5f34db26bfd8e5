/*
 * Gives the angry yak a hunt that runs one step per frame while the state stays Hunting, keeps
 * turning toward the target, and sometimes shouts as it starts.
 */
using UnityEngine;
using System.Collections;

public class AngryYak : Yak {
	
	protected override IEnumerator HuntPlayer() {
		if(Random.value < 0.5f) {
			Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.YakShouts);
		}
		
		while(state == YakStates.Hunting) {
			CheckSkid();
			// track target
			float newHeading = Vector3.Dot(towardsTarget, planetTangent) > 0f ? 1f : -1f;
			// Heading is +1 or -1 along the planet tangent, so a change of sign means the target
			// is now on the other side; a skid sound marks each flip.
			if(newHeading != heading) {
				heading = newHeading;
				Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.YakSkids);
			}
			yield return 0;
		}
	}

}
