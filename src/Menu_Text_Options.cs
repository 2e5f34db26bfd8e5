/*
 * Options button of the title screen, the counterpart of Menu_Text_Back. It fades out the title,
 * the play button and itself. After 0.5 s it spawns the back, effects, music, reset and meet-us
 * elements under the names the back button later finds, then destroys itself.
 */
using UnityEngine;

public class Menu_Text_Options : Menu_Plane 
{
	public GameObject fxPrefab;
	public GameObject musicPrefab;
	public GameObject textPrefab;
	public GameObject backPrefab;
	public GameObject resetPrefab;
	public GameObject meetusPrefab;

	private GameObject Title;
	private GameObject Play;

	protected override void Configure ()
	{
		Title = GameObject.Find("Title");
		Play = GameObject.Find("Play");
	}

	protected override void Action()
	{
		Title.SendMessage("Message_FadeOut");
		Play.SendMessage("Message_FadeOut");
		transform.SendMessage("Message_FadeOut");
		// Invoke runs on scaled time, so this delay only elapses while the time scale is non-zero.
		Invoke("FadeIn", 0.5f);
	}

	void FadeIn()
	{
		GameObject go = Instantiate(backPrefab) as GameObject;
		go.name = "Back";
		go.SendMessage("Message_FadeIn");
		go = Instantiate(fxPrefab) as GameObject;
		go.name = "FX";
		go.BroadcastMessage("Message_FadeIn");
		go = Instantiate(musicPrefab) as GameObject;
		go.name = "Music";
		go.BroadcastMessage("Message_FadeIn");
		go = Instantiate(resetPrefab) as GameObject;
		go.name = "Reset";
		go.SendMessage("Message_FadeIn");
		go = Instantiate(meetusPrefab) as GameObject;
		go.name = "MeetUs";
		go.SendMessage("Message_FadeIn");

		Destroy(gameObject);
	}
}
