/*
 * Labels the button with its number and medal, or "Locked" when the score is negative. The first
 * click only selects it; a second click on an unlocked planet, with no load running, makes it
 * current and loads its scene.
 */
using UnityEngine;

public class Menu_Planet : Menu_Plane
{
	public Manager_Playerprefs.PlanetoidSystems system;
	public int planetIndex;
	public GameObject levelLoaderPrefab;

	/// <summary>
	/// Score 0 shows "Open", and 1 to 3 show Gold, Silver and Bronze.
	/// </summary>
	private static string[] medals = {"Open", "Gold", "Silver", "Bronze"};
	private int score;
	private bool selected;

	protected override void Configure()
	{
		score = Manager_Playerprefs.Instance.GetScore(system, planetIndex);
		GetComponent<TextMesh>().text = (planetIndex + 1) + ": " + (score < 0 ? "Locked" : medals[score]);
	}

	protected override void Action()
	{
		if(!selected)
		{
			selected = true;
			// Manager_Menu is told of the selection; it sends Message_Deselect to clear the flag.
			GameObject.Find("Manager_Menu").SendMessage("Message_ItemClicked", gameObject);
		}
		else if(score >= 0 && GameObject.Find("LevelLoader(Clone)") == null)
		{
			Manager_Playerprefs.Instance.SetCurrentPlanet(planetIndex);
			GameObject levelLoader = (GameObject)Instantiate(levelLoaderPrefab);
			// The scene name is two digits of the system's value followed by two of the index:
			// system 0, planet 4 gives "Planetoid0004".
			levelLoader.SendMessage("MessageFadeOutAndLoadLevel", "Planetoid" + ((int)system).ToString("00") + planetIndex.ToString("00"));
		}
	}

	void Message_Deselect()
	{
		selected = false;
	}
}
