/*
 * Simple yak variant: while hunting it emits its Chasing particles, checks for skids every frame,
 * and returns to Gracing once the target is beyond 1.5 times closeRange.
 */
using UnityEngine;
using System.Collections;

public class SimpleYak : Yak {
	
	protected override IEnumerator HuntPlayer() {
		Transform particles = myTransform.Find("Chasing");
		particles.particleEmitter.emit = true;
		
		if(Random.value < 0.5f) {
			Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.YakShouts);
		}
		
		while(state == YakStates.Hunting) {
			CheckSkid();
			if(towardsTarget.magnitude > closeRange * 1.5f) {
				ChangeState(YakStates.Gracing);
			}
			yield return 0;
		}
		particles.particleEmitter.emit = false;
	}
	
}
