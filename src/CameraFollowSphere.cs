/*
 * Moves the camera from a fixed start point to a spot behind the "Player" over an intro coroutine,
 * then follows it every LateUpdate. The component disables itself in Start so LateUpdate stays off
 * while the coroutine, which keeps running, drives the sweep; the intro then turns it back on.
 * Messages can later toggle following, set a zoom offset or run a short shake.
 */
using UnityEngine;
using System.Collections;
//! Camera Follow Script
public class CameraFollowSphere: MonoBehaviour {
	
	//modifiable variables
	
	public float minDistanceZ;      //!< Nearest possible to the action Camera Z axis Distance from Origin will go
	
	public Transform currentTarget;	//!< Gives a focus target incase we need to update the camera focus target
	
	public float drag = 4f;			//!< How fluid is the camera on changing distance to the target
	
	public float offsetY = 8f;		//!< How High in Y axis should the camera be

	/// <summary>
	/// Set in the constructor so startPosition already holds its value when Start places the
	/// camera.
	/// </summary>
	public CameraFollowSphere(){
		startPosition=new Vector3(0f,50f, -100f);
	}
	
	void Start () {
		myTransform = transform;
		myTransform.position=startPosition;
		myTransform.eulerAngles = new Vector3(0f, 0f, 0f);
		// Disabling stops LateUpdate from overriding the intro sweep.
		enabled=false;
		introFinished=false;
		GameObject go = GameObject.Find("Player");
		if(go!=null){
			currentTarget = go.transform;
			zoomOffset=Vector3.zero;
			shakeOffset=Vector3.zero;
			followTarget=true;
			StartCoroutine("StartCamera");
		}else{
			Debug.Log("player not found");
		}
	}
	
	IEnumerator StartCamera ()
	{	
		float transitionTime=0.5f;
		float accTime =0f;
		while(accTime <transitionTime){
			// accTime grows at a fifth of frame time, so the 0.5 transition takes 2.5 s; the
			// squared step eases in, e.g. accTime 0.25 gives step 0.25.
			accTime += Time.deltaTime * 0.2f;
			Vector3 targetPosition = new Vector3(0f, 15f+offsetY, minDistanceZ);
			if(Time.timeScale!=0){
				float step = ((accTime/transitionTime) * (accTime/transitionTime));
				myTransform.position = Vector3.Slerp (startPosition, targetPosition, step);
				// Turns toward a point 2 units above the target along its up, blending faster as
				// step squared grows.
				myTransform.rotation=Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(currentTarget.position - myTransform.position + currentTarget.up * 2f, currentTarget.up),step*step);
			}
			yield return 0;
		}
		introFinished=true;
		enabled=true;
	}
	
	void LateUpdate() {
		// Keeps the target's x and y, pins z to minDistanceZ, and lifts the camera offsetY along
		// the target's up. The zoom and shake offsets add to that.
		Vector3 startPos = new Vector3(currentTarget.position.x, currentTarget.position.y, minDistanceZ)+currentTarget.up * offsetY;
		myTransform.position=startPos+zoomOffset+shakeOffset;
		myTransform.rotation=Quaternion.LookRotation(currentTarget.position - myTransform.position + currentTarget.up * 2 ,currentTarget.up);
	}
	
	private Transform myTransform;

	/*
	 * Zoom
	 */
	private Vector3 zoomOffset;
	public void Message_Zoom(float distance){
		zoomOffset = new Vector3(0f, 0f, distance);
	}
	
	private Vector3 shakeOffset;
	public void Message_Shake(){
		StartCoroutine(Shake());
	}

	private bool followTarget;
	public void Message_FollowTarget(bool follow) {
		// Before the intro ends this does nothing, since StartCamera itself re-enables the
		// component.
		if(introFinished){
			enabled=follow;
		}
	}
	
	IEnumerator Shake(){
		int nShakes=10;
		float mod=1;
		// The pre-decrement makes this run nine times, flipping shakeOffset between +1 and -1
		// along the camera's right every 0.05 s.
		while(--nShakes>0){
			shakeOffset = myTransform.right*mod;
			mod*=-1f;
			yield return new WaitForSeconds(0.05f);
		}
		shakeOffset = Vector3.zero;
	}
	
	private Vector3 startPosition;
	private bool introFinished;
}
