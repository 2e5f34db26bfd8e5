/*
 * Adds two "Step" animation events to the run clip of the child "Model" when the object wakes, so
 * every run cycle calls Step twice on that model's scripts.
 */
using UnityEngine;

public class AnimationClipsTsuyu : MonoBehaviour
{
	// Indexes of the animation lists
	public int idle_start;
	public int idle_end;
	public int run_start;
	public int run_end;
	public int jumpA_start;
	public int jumpA_end;
	public int jumpB_start;
	public int jumpB_end;
	public int hit_start;
	public int hit_end;
	public int play_start;
	public int play_end;
	public int backjumpA_start;
	public int backjumpA_end;
	public int backjumpB_start;
	public int backjumpB_end;
	public int cry_start;
	public int cry_end;
	public int doublejumpA_start;
	public int doublejumpA_end;
	public int doublejumpB_start;
	public int doublejumpB_end;

	// Cache the model transform
	private Transform model;

	// Add animation events
	void Awake(){
		// Transform.Find returns null when no child is named "Model", and every animation lookup
		// below would then throw.
		model = transform.Find("Model");
		
		AnimationEvent runStartEvent = new AnimationEvent();
		runStartEvent.functionName = "Step";
		runStartEvent.time = 0.0f;	
		// Both events go on the "run" clip, so Step fires at time 0 and again at 0.40 s of each
		// run cycle.
		model.animation["run"].clip.AddEvent(runStartEvent); 

		AnimationEvent runEvent = new AnimationEvent();
		runEvent.functionName = "Step";
		runEvent.time = 0.40f;	
		model.animation["run"].clip.AddEvent(runEvent); 

		model.animation["run"].speed = 1.0f;
	}
}
