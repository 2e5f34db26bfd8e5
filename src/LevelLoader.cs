/*
 * Fades the screen out in front of the main camera, with the music, then loads the named scene.
 * Its name, "LevelLoader(Clone)", tells the menus that a load is running.
 */
using UnityEngine;
using System.Collections;

public class LevelLoader : Fader {

	void MessageFadeOutAndLoadLevel(string level) {
		Transform cam = Camera.main.transform;
		transform.position = cam.position + cam.forward;
		transform.rotation = cam.rotation;
		GameObject.Find("Cameras").SendMessage("Message_FadeOutAudio");
		Message_FadeIn();
		StartCoroutine(LoadLevel(level));
	}

	IEnumerator LoadLevel(string level) {
		while(state == states.fadeIn)
			yield return 0;
		Application.LoadLevel(level);
	}
}
