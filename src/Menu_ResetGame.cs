/*
 * Two-step reset button: the first action asks for confirmation, and the second resets the saved
 * keys and restores the label. Configure lowers the swell to 0.1.
 */
using UnityEngine;

public class Menu_ResetGame : Menu_Plane 
{
	private enum actions
	{
		iddle,
		confirm
	}

	private actions action;

	protected override void Configure ()
	{
		scale = 0.1f;
	}

	protected override void Action ()
	{
		switch(action)
		{
		case actions.iddle:
			GetComponent<TextMesh>().text = "Are you sure?";
			action = actions.confirm;
			break;
		case actions.confirm:
			Manager_Playerprefs.Instance.ResetKeys();
			GetComponent<TextMesh>().text = "Reset scores";
			action = actions.iddle;
			break;
		}
	}
}
