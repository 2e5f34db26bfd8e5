/*
 * Back control with two modes. While a level list is shown, it sends the hub back to the gates;
 * otherwise it fades out to the Menu scene. Message_GateSelected puts it into level mode, so the
 * next press returns to the gates instead of leaving.
 */
using UnityEngine;

public class Back_Button : Menu_Plane {

	enum sceneStates {gateSelection, levelSelection};
	public Transform levelHub;
	public GameObject levelLoaderPrefab;
	
	sceneStates sceneState;

	// Use this for initialization
	protected override void Configure () {
		sceneState = sceneStates.gateSelection;
	}

	protected override void Action(){
		switch(sceneState){

		case sceneStates.levelSelection:
			levelHub.SendMessage ("Message_TravelToGates");
			sceneState = sceneStates.gateSelection;
			Invoke ("SwitchState", 0.2f);
			break;
		case sceneStates.gateSelection:
			
			// A loader from an earlier press may still exist, so repeated presses start only one
			// scene load.
			GameObject lLoaderPreviousScene = GameObject.Find("LevelLoader(Clone)");
			if(lLoaderPreviousScene == null){
				GameObject lLoader = Instantiate (levelLoaderPrefab) as GameObject;
				lLoader.SendMessage("MessageFadeOutAndLoadLevel", "Menu");
			}
			break;
		}
	}

	void SwitchState(){
		state = states.iddle;
	}

	void Message_GateSelected(){
		sceneState = sceneStates.levelSelection;
	}
}
