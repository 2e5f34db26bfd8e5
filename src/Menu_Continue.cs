/*
 * Menu button that resumes play by telling the pause manager to undo pausing.
 */
using UnityEngine;

public class Menu_Continue : Menu_Plane 
{
	protected override void Action ()
	{
		GameObject.Find("Pause_Manager(Clone)").SendMessage("Message_UndoPause");
	}
}
