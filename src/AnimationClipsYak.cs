/*
 * Adds one "Step" event at time 0 of the child Model's run clip, so the step handler fires once at
 * the start of every run cycle.
 */
using UnityEngine;

public class AnimationClipsYak : MonoBehaviour
{
	// Indexes of the animation lists
	public int idle_start;
	public int idle_end;
	public int alert_start;
	public int alert_end;
	public int run_start;
	public int run_end;
	public int collide_start;
	public int collide_end;
	public int hit_start;
	public int hit_end;

	// Cache the model transform
	private Transform model;

	// Add animation events
	void Awake(){
		model = transform.Find("Model");
		
		AnimationEvent runEvent = new AnimationEvent();
		runEvent.functionName = "Step";
		runEvent.time = 0.0f;	
		model.animation["run"].clip.AddEvent(runEvent); 
	}
}
