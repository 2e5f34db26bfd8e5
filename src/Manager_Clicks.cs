/*
 * Turns a Fire1 press into a Message_Clicked on the first GUI-layer collider under the pointer,
 * then ignores further presses for half a second. Objects tagged Scroller also get
 * Message_UnClicked when the button is released.
 */
using UnityEngine;

public class Manager_Clicks : MonoBehaviour {

	bool clickable = true;
	bool notifyOnUp;
	GameObject target;

	float initTime;
	public bool realTimeElement;

	void Update () {
		if(Input.GetButtonDown("Fire1") && clickable){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, float.PositiveInfinity,1<<LayerMask.NameToLayer("GUI"))){
				clickable = false;
				hit.collider.gameObject.SendMessage("Message_Clicked");
				// For real-time elements the lock is lifted by comparing real time further down;
				// otherwise a scaled-time Invoke lifts it.
				if(realTimeElement){
					initTime = Time.realtimeSinceStartup;
				}
				else{
					Invoke("Delay", 0.5f);
				}
				if(hit.collider.gameObject.tag == "Scroller"){
					target = hit.collider.gameObject;
					notifyOnUp = true;
				}
			}
		}
		if(notifyOnUp && Input.GetButtonUp("Fire1")){
			target.SendMessage ("Message_UnClicked");
			notifyOnUp = false;
		}
		if(!clickable && realTimeElement && Time.realtimeSinceStartup - initTime > 0.5f){
			clickable = true;
		}
	}

	void Delay(){
		clickable = true;
	}

	void Message_SetRealTimeElement(){
		realTimeElement = true;
	}
}
