/*
 * Swaps the shown group: each message fades every object under one group out and every object
 * under the other in.
 */
using UnityEngine;

public class Menu_LevelHub : MonoBehaviour
{
	public GameObject gates;
	public GameObject planets;

	void Message_TravelToPlanets()
	{
		gates.BroadcastMessage("Message_FadeOut");
		planets.BroadcastMessage("Message_FadeIn");
	}

	void Message_TravelToGates()
	{
		planets.BroadcastMessage("Message_FadeOut");
		gates.BroadcastMessage("Message_FadeIn");
	}
}
