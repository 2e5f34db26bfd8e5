/*
 * Back button of the options page. Its action fades out the options elements, found by name, and
 * itself. Half a second later it spawns the title, play and options objects, gives them the names
 * that Menu_Text_Options looks up, fades them in and destroys itself.
 */
using UnityEngine;

public class Menu_Text_Back : Menu_Plane 
{
	public GameObject titlePrefab;
	public GameObject playPrefab;
	public GameObject optionsPrefab;

	private GameObject FX;
	private GameObject Music;
	private GameObject Back;
	private GameObject Reset;
	private GameObject MeetUs;

	protected override void Configure ()
	{
		// These names are the ones Menu_Text_Options gives the objects it spawns; GameObject.Find
		// returns null for any that is absent.
		FX = GameObject.Find("FX");
		Music = GameObject.Find("Music");
		Back = GameObject.Find("Back");
		Reset = GameObject.Find("Reset");
		MeetUs = GameObject.Find("MeetUs");
	}

	protected override void Action ()
	{
		FX.BroadcastMessage("Message_FadeOut");
		Music.BroadcastMessage("Message_FadeOut");
		Back.SendMessage("Message_FadeOut");
		Reset.SendMessage("Message_FadeOut");
		MeetUs.SendMessage("Message_FadeOut");
		transform.SendMessage("Message_FadeOut");
		Invoke("FadeIn", 0.5f);
	}

	void FadeIn()
	{
		GameObject go = Instantiate(titlePrefab) as GameObject;
		go.name = "Title";
		go.BroadcastMessage("Message_FadeIn");
		go = Instantiate(playPrefab) as GameObject;
		go.name = "Play";
		go.BroadcastMessage("Message_FadeIn");
		go = Instantiate(optionsPrefab) as GameObject;
		go.name = "Options";
		go.BroadcastMessage("Message_FadeIn");

		Destroy(gameObject);
	}
}
