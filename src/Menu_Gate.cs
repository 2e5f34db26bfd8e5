/*
 * Clicking the gate makes its system current, sends the hub to the planets and tells the back
 * button a gate was picked.
 */
using UnityEngine;

public class Menu_Gate : Menu_Plane
{
	public Manager_Playerprefs.PlanetoidSystems system;
	public Transform levelHub;
	public GameObject backButton;

	protected override void Action()
	{
		Manager_Playerprefs.Instance.SetCurrentSystem(system);
		levelHub.SendMessage("Message_TravelToPlanets");
		backButton.SendMessage("Message_GateSelected");
	}
}
