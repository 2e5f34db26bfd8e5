/*
 * Menu button whose click animation ends by quitting the application.
 */
using UnityEngine;

public class Menu_ApplicationQuit : Menu_Plane 
{
	protected override void Action ()
	{
		Application.Quit();
	}
}
