/*
 * Drier yak variant whose hunt is one timed attack. It stops and plays an alert, then after 1.5
 * seconds checks that the target is visible and within closeRange. If so, it dries the ecosystem's
 * sectors and makes the target dizzy for 2 seconds. Afterwards it restores its forward force and
 * goes back to Gracing.
 */
using UnityEngine;
using System.Collections;

public class DrierYak : Yak {
	
	private GameObject ecosystem;
	
	private void Awake() {
		base.Awake();
		ecosystem = GameObject.Find("Ecosystem");
	}
	
	protected override IEnumerator HuntPlayer() {
		// Forward force is saved and zeroed so the yak holds still for the whole attack, and it is
		// restored only after the final 2-second wait.
		float forwardForceBackup = forwardForce;
		forwardForce = 0f;
		rigidbody.velocity *= 0f;
		
		model.animation.CrossFade("alert", 0.2f);
		
		yield return new WaitForSeconds(1.5f);
		
		if(TargetInSight() && towardsTarget.magnitude < closeRange) {
			model.animation.CrossFade("hit", 0.1f);
			Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.YakShouts);
						
			ecosystem.SendMessage("Message_DrySectors");
			currentTarget.SendMessage("Message_Dizzy", 2f);
			
			yield return new WaitForSeconds(0.25f);			
			
			model.animation["hit"].speed = 0.25f;
			yield return new WaitForSeconds(0.25f);
			model.animation["hit"].speed = 1f;
			yield return new WaitForSeconds(0.25f);
		
			model.animation.CrossFade("alert", 0.1f);
		}		

		yield return new WaitForSeconds(2f);
		forwardForce = forwardForceBackup;
		ChangeState(YakStates.Gracing);
	}
	
	virtual protected void OnTriggerEnter(Collider other) {
	}
	
}
