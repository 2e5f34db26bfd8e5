/*
 * Menu entry at scale 0.1 that opens an external web page when activated.
 */
using UnityEngine;

public class Menu_MeetUs : Menu_Plane {
	protected override void Configure () {
		scale = 0.1f;
	}
	
	protected override void Action(){
		Application.OpenURL ("http://www.gamestudio.example/");
	}
}
