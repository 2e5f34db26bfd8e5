/*
 * A click makes a pause manager, pauses the cameras and disables the player. Further clicks are
 * ignored until Message_ContinueGame undoes the last two.
 */
using UnityEngine;

public class Menu_Pause_Button : Menu_Plane
{
	public GameObject pauseManagerPrefab;

	private bool paused;

	protected override void Message_Clicked()
	{
		if(!paused)
			base.Message_Clicked();
	}

	protected override void Action()
	{
		paused = true;
		GameObject pauseManager = Instantiate(pauseManagerPrefab) as GameObject;
		pauseManager.SendMessage("Message_DoPause");
		GameObject.Find("Cameras").SendMessage("Message_EnterPause");
		GameObject.Find("Player").SendMessage("Message_SetEnabled", false);
	}

	void Message_ContinueGame()
	{
		paused = false;
		GameObject.Find("Cameras").SendMessage("Message_ExitPause");
		GameObject.Find("Player").SendMessage("Message_SetEnabled", true);
	}
}
