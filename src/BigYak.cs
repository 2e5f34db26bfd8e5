/*
 * Big yak variant. Its hunt does no steering of its own and falls back to Gracing once the target
 * is beyond 1.5 times closeRange. Its trigger handler strikes a visible player while hunting and
 * reacts to other yaks it meets head-on.
 */
using UnityEngine;
using System.Collections;

public class BigYak : Yak {
	
	protected override IEnumerator HuntPlayer() {
		if(Random.value < 0.5f) {
			Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.YakShouts);
		}
		
		while(state == YakStates.Hunting) {
			if(towardsTarget.magnitude > closeRange * 1.5) {
				ChangeState(YakStates.Gracing);
			}
			yield return 0;
		}
	}
	
	protected override void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "Player" && TargetInSight() && state == YakStates.Hunting) {
			Manager_VisualEffects.Instance.VFXEvent(other.gameObject, Manager_VisualEffects.VFX.Hit);
			StartCoroutine(Hit());
			other.SendMessage("MessageHit", towardsTarget);
			
		}
		
		if(state == YakStates.Hunting && other.gameObject.tag == "Yak") {
			Vector3 diff = other.transform.position - myTransform.position;
			float dot1 = Vector3.Dot(diff, myTransform.forward);
			float dot2 = Vector3.Dot(-diff, other.transform.forward);
			// Both dot products are positive only when each yak faces the other; this yak then
			// turns toward the other and sends it Collide if that yak moves faster than 5 units
			// per second.
			if(dot1 > 0 && dot2 > 0) {
				heading = Vector3.Dot(diff, planetTangent) > 0f ? 1f : -1f;
				if(other.rigidbody.velocity.sqrMagnitude > 5f*5f) {
					other.SendMessage("Collide");
				}
			}
		}
	}
	
	protected void Collide() {
	}
	
}
