/*
 * Hungry yak variant that eats trees instead of hunting. Wander ticks every 0.5 seconds: it burns
 * down hunger, then picks a random Tree-tagged object and steers toward it until TargetInRange
 * switches to Gracing. Grace shakes the tree for eatTime seconds, destroys it and sets hunger to
 * 0.1. A grounded player touching the grazing yak throws the yak up and forward and ends the meal.
 */
using UnityEngine;
using System.Collections;

public class HungryYak : Yak {
	private GameObject ecosystem;

	public Transform targetTree;
	public float eatTime;
	public float hunger;
	
	private float targetDot;
	
	private void Awake() {
		base.Awake();
		ecosystem = GameObject.Find("Ecosystem");
		targetTree = null;
	}
	
	private bool TargetInRange() {
		if(targetTree == null) {
			return false;
		}
		
		// The direction to the tree is compared with the world forward axis; a dot above 0.9 means
		// within about 26 degrees of it.
		targetDot = Vector3.Dot((targetTree.position - transform.position).normalized, Vector3.forward);
		return targetDot > 0.9f;
	}

	protected override IEnumerator Grace() {
		rigidbody.velocity *= 0f;
		// With no tree, the state becomes Wandering, the block below is skipped and the coroutine
		// ends.
		if(targetTree == null) {
			ChangeState(YakStates.Wandering);
		}
		
		if(targetTree != null) {
			while(state == YakStates.Gracing) {
				Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.YakEatsTree);
				
				
				StartCoroutine(ShakeTree(targetTree));
				
				float now = Time.timeSinceLevelLoad;
				while(targetTree != null && Time.timeSinceLevelLoad - now < eatTime) {
					yield return 0;
				}
				if(targetTree != null) {
					StartCoroutine(DestroyTree(targetTree.gameObject));
				}
				targetTree = null;
				// Positive hunger stops the ShakeTree loop and delays the next search. 0.1 drops
				// to -0.4 on the next Wander tick, and a new tree is picked on the tick after
				// that.
				hunger = 0.1f;
				
				ChangeState(YakStates.Wandering);
				yield return 0;
			}
		}
	}
	
	protected override IEnumerator Wander() {
		while(state == YakStates.Wandering) {
			if(Random.value < 0.001f) {
				heading = Random.value < 0.5f ? -1f : 1f;
			}
			
			if(hunger > 0f) {
				hunger -= 0.5f;
			} else {
				if(targetTree == null) {
					// pick a random tree
					GameObject[] trees;
					trees = GameObject.FindGameObjectsWithTag("Tree");
					if(trees.Length > 0) {
						targetTree = trees[Random.Range(0, trees.Length)].transform;
					} else {
						targetTree = null;
					}
				}
			}
			if(targetTree != null) {
				Vector3 towardsTree = (targetTree.position - myTransform.position).normalized;
				float newHeading = Vector3.Dot(towardsTree, planetTangent) > 0f ? 1f : -1f;
				if(newHeading != heading) {
					heading = newHeading;
				}
				
				if(TargetInRange()) {
					ChangeState(YakStates.Gracing);
				}
			}
			yield return new WaitForSeconds(0.5f);
		}
	}

	virtual protected void OnTriggerEnter(Collider other) {
	}
	
	new protected void OnTriggerStay(Collider other) {
		if(other.gameObject.tag == "Player" && grounded && state == YakStates.Gracing) {
			currentTarget = other.transform;
			rigidbody.AddForce((-towardsPlanetCenter.normalized + transform.forward) * 500f);
			hunger = 0.1f;
			
			StopCoroutine("Grace");
			audio.Stop();
			
			targetTree = null;
			ChangeState(YakStates.Wandering);
		}
	}
	
	private IEnumerator ShakeTree(Transform tree) {
		Vector3 origin = tree.position;
		// Runs while hunger is not positive, moving the tree to a random point within 0.05 of its
		// start every 0.05 seconds, then puts it back.
		while(hunger <= 0) {
			if(tree != null) {
				tree.position = origin + UnityEngine.Random.insideUnitSphere * 0.05f;
			}
			yield return new WaitForSeconds(0.05f);
		}
		
		if(tree != null) {
			tree.position = origin;
		}
	}
	
	private IEnumerator DestroyTree(GameObject tree) {
		if(tree == null) yield break;
		Manager_Game.Instance.TreeKilled();
		ecosystem.SendMessage("Message_TreeDestroyed", tree);
		// Plays the tree's clip backwards from time 1 at 0.75 speed and destroys the tree once the
		// clip time reaches 0.
		tree.animation["Take 001"].time = 1f;
		tree.animation["Take 001"].speed = -0.75f;
		Manager_AudioEffects.Instance.AudioEvent(gameObject, Manager_AudioEffects.AudioClips.TreeUnsprouts);
		Manager_VisualEffects.Instance.VFXEvent(tree, Manager_VisualEffects.VFX.EatenTree);
		
		while(tree.animation["Take 001"].time > 0) {
			yield return 0;
		}
		Destroy(tree);
	}
	
	
}
