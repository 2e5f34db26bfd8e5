/*
 * Fades an object's alpha between 0 and 1 through a small iddle/fadeIn/fadeOut state machine
 * driven by Message_FadeIn and Message_FadeOut. Alpha goes either into the renderer material's
 * color or, in vertexMode, into white vertex colors on the mesh. Non-real-time elements step by
 * scaled Time.deltaTime, while realTimeElement ones step by the real-time clock, so they keep
 * fading when game time is scaled. The object sits on the GUI layer while visible and on Ignore
 * Raycast while hidden, which decides whether Manager_Clicks' GUI-only raycast can hit it.
 */
using UnityEngine;

public class Fader : MonoBehaviour {
	
	protected enum states{iddle, fadeIn, fadeOut};
	
	protected Mesh mesh;
	protected Vector3[] vertices;
	protected Color[] colors;
	
	protected states state;
	
	
	/// <summary>
	/// smooth is the alpha change per second, so at 5 a full fade takes about 0.2 seconds.
	/// </summary>
	protected float smooth;	
	protected float alpha;	
	protected float updateInterval;
	protected float lastTime;
	
	public bool startInvisible;
	public bool realTimeElement;
	public bool destroyOnFadeOut;
	public bool destroyParentOnFadeOut;
	public bool vertexMode;
	
	
	/// <summary>
	/// Mesh and color buffers are set up here, before Start, because Start already writes vertex
	/// colors for objects that start invisible.
	/// </summary>
	protected virtual void Awake () {
		state = states.iddle;
		if(vertexMode){
			mesh = GetComponent<MeshFilter>().mesh;
			vertices = mesh.vertices;
			colors = new Color[vertices.Length];
		}
	}
	
	protected virtual void Start () {
		
		updateInterval = 0.02f;
		smooth = 5;
		lastTime = Time.realtimeSinceStartup;
		if(startInvisible){
			alpha = 0;
			if(!vertexMode) {
				renderer.material.color = new Color(1,1,1,alpha);
			}
			else{
				for (int i=0; i < vertices.Length; i++){
					colors[i] = new Color (1.0f,1.0f,1.0f,0.0f);
					mesh.colors = colors;
				}
			}
			// Hidden objects are taken off the GUI layer so clicks pass through them.
			if(collider != null){
				gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
			}
			
		}
		else{
			alpha = 1;	
		}
	}
	
	
	protected virtual void Update () {
		if(realTimeElement){
			RealTimeFade ();
		}
		else{
			Fade ();
		}
		if(!vertexMode) {
			Color c = renderer.material.color;
			renderer.material.color = new Color(c.r,c.g,c.b,alpha);
		}
	}
	
	
	/// <summary>
	/// Advances only after at least 0.02 real seconds have passed and scales the step by the actual
	/// gap: a 0.04 s gap at smooth 5 moves alpha by 0.2.
	/// </summary>
	protected void RealTimeFade(){
		float currTime = Time.realtimeSinceStartup;
		float delay = currTime - lastTime;
		if (delay >= updateInterval){
			switch(state){
			case states.fadeIn:
				if(alpha < 1.0f){
					if(collider != null){
						gameObject.layer = LayerMask.NameToLayer("GUI");
					}
					alpha = Mathf.Clamp01(alpha + delay * smooth);
					if(vertexMode){
						for (int i=0; i < vertices.Length; i++){
							colors[i] = new Color (1.0f,1.0f,1.0f,alpha);
							
						}
						mesh.colors = colors;
					}
				}
				else{
					// State returns to iddle one tick after alpha reaches its end, and only then
					// is the next fade request accepted.
					state = states.iddle;
				}
				break;
			case states.fadeOut:
				if(alpha > 0.0f){
					if(collider != null){
						gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
					}
					alpha = Mathf.Clamp01(alpha - delay * smooth);
					if(vertexMode){
						for (int i=0; i < vertices.Length; i++){
							colors[i] = new Color (1.0f,1.0f,1.0f,alpha);
						}
						mesh.colors = colors;
					}
				}
				else{
					state = states.iddle;
					if(destroyOnFadeOut){
						Destroy(this.gameObject);
					}
					if(destroyParentOnFadeOut){
						Destroy (transform.parent.gameObject);
					}
				}
				break;
			}
			lastTime = currTime;
		}
	}
	
	protected void Fade(){
		switch(state){
		case states.fadeIn:
			if(alpha < 1.0f){
				alpha = Mathf.Clamp01(alpha + Time.deltaTime * smooth);
				if(vertexMode){
					for (int i=0; i < vertices.Length; i++){
						colors[i] = new Color (1.0f,1.0f,1.0f,alpha);
						
					}
					mesh.colors = colors;
				}	
			}
			else{
				if(collider != null){
					gameObject.layer = LayerMask.NameToLayer("GUI");
				}
				state = states.iddle;
			}
			break;
		case states.fadeOut:
			if(alpha > 0.0f){
				if(collider != null){
					gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
				}
				alpha = Mathf.Clamp01(alpha - Time.deltaTime * smooth);
				if(vertexMode){
					for (int i=0; i < vertices.Length; i++){
						colors[i] = new Color (1.0f,1.0f,1.0f,alpha);
					}
					mesh.colors = colors;
				}
				
			}
			else{
				state = states.iddle;
				if(destroyOnFadeOut){
					Destroy(gameObject);
				}
				if(destroyParentOnFadeOut){
					Destroy (transform.parent.gameObject);
				}
			}
			break;
		}
	}
	
	
	protected void Message_FadeIn(){
		// A request that arrives mid-fade is dropped, not queued.
		if(state == states.iddle){
			if(!realTimeElement){
				if(collider != null){
					gameObject.layer = LayerMask.NameToLayer("GUI");
				}
			}
			state = states.fadeIn;
		}
	}
	
	protected void Message_FadeOut(){
		if(state == states.iddle){
			state = states.fadeOut;
		}
	}
	
	protected void Message_SetRealTimeElement(){
		realTimeElement = true;
	}
}
