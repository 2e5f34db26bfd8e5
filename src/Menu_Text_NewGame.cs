/*
 * Starts a new game: saves and fades out the music, then loads StageSelection through a level
 * loader unless one already exists.
 */
using UnityEngine;

public class Menu_Text_NewGame : Menu_Plane 
{
	public GameObject levelLoaderPrefab;

	private GameObject cam;

	void Awake ()
	{
		cam = GameObject.Find("Cameras");
	}

	protected override void Action()
	{
		cam.SendMessage("Message_SaveMusicState");
		GameObject levelLoader = GameObject.Find("LevelLoader(Clone)");
		if(levelLoader == null)
		{
			levelLoader = (GameObject)Instantiate(levelLoaderPrefab);
			levelLoader.SendMessage("MessageFadeOutAndLoadLevel","StageSelection");
		}
	}
}
