/*
 * Menu button that first undoes the pause and then starts a fade-out load of targetScene through a
 * level loader.
 */
using UnityEngine;

public class Menu_Exit : Menu_Plane 
{
	public string targetScene;
	public GameObject levelLoaderPrefab;

	private GameObject cameras;

	protected override void Action ()
	{
		GameObject.Find("Pause_Manager(Clone)").SendMessage("Message_UndoPause");
		cameras = GameObject.Find("Cameras");
		GameObject levelLoader = GameObject.Find("LevelLoader(Clone)");
		// A loader is created only when none exists, so a repeated click starts no second load.
		if(levelLoader == null)
		{	
			levelLoader = (GameObject)Instantiate(levelLoaderPrefab);
			levelLoader.SendMessage("MessageFadeOutAndLoadLevel",targetScene);
		}
	}
}
