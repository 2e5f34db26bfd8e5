/*
 * Menu button that sends Message_OkOptions to its parent, which Menu_Options answers by fading the
 * options out.
 */
using UnityEngine;

public class Menu_Ok : Menu_Plane 
{
	protected override void Action ()
	{
		transform.parent.SendMessage("Message_OkOptions");
	}
}
