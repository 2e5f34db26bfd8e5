/*
 * Plays the intro as a chain of Invoke timers: the logo fades in, then the presents text, then the
 * title and menu buttons are spawned and faded in. Each delay counts from when its scheduling
 * method runs. The logo fade-out and presents fade-in times are relative to the logo fade-in, and
 * the four button times are relative to the presents fade-out.
 */
using UnityEngine;

public class IntroManager : MonoBehaviour {

	public GameObject CyvirixLogo;
	public float CyvirixFadeInTime;
	public float CyvirixFadeOutTime;
	public GameObject Presents;
	public float PresentsFadeInTime;
	public float PresentsFadeOutTime;

	public GameObject PrefabTitle;
	GameObject Title;
	public float TitleFadeInTime;

	public GameObject PrefabPlay;
	GameObject Play;
	public float PlayFadeInTime;

	public GameObject PrefabOptions;
	GameObject Options;
	public float OptionsFadeInTime;

	public GameObject PrefabQuit;
	GameObject Quit;
	public float QuitInTime;

	void Start () {
		// Keeps the device screen awake and restores full volume for the intro.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		AudioListener.volume = 1.0f;
		Invoke ("CyvirixFadeIn", CyvirixFadeInTime);
	}

	void CyvirixFadeIn(){
		CyvirixLogo.SendMessage("Message_FadeIn");
		Invoke("CyvirixFadeOut", CyvirixFadeOutTime);
		Invoke("PresentsFadeIn", PresentsFadeInTime);
	}
	void CyvirixFadeOut(){
		CyvirixLogo.SendMessage("Message_FadeOut");
	}

	void PresentsFadeIn(){
		Presents.SendMessage ("Message_FadeIn");
		Invoke("PresentsFadeOut", PresentsFadeOutTime);
	}

	/// <summary>
	/// The title and buttons are instantiated and renamed here, before their fade-in timers fire,
	/// so each later FadeIn method finds its object.
	/// </summary>
	void PresentsFadeOut(){
		Title = Instantiate(PrefabTitle) as GameObject;
		Title.name = "Title";
		Play = Instantiate(PrefabPlay) as GameObject;
		Play.name = "Play";
		Options = Instantiate(PrefabOptions) as GameObject;
		Options.name = "Options";
		Quit = Instantiate(PrefabQuit) as GameObject;
		Quit.name = "Quit";
		Presents.SendMessage("Message_FadeOut");
		Invoke("TitleFadeIn", TitleFadeInTime);
		Invoke("PlayFadeIn", PlayFadeInTime);
		Invoke("OptionsFadeIn", OptionsFadeInTime);
		Invoke ("QuitFadeIn", QuitInTime);
	}

	void TitleFadeIn(){
		Title.SendMessage("Message_FadeIn");
	}

	void PlayFadeIn(){
		Play.SendMessage("Message_FadeIn");
	}

	void OptionsFadeIn(){
		Options.SendMessage ("Message_FadeIn");
	}

	void QuitFadeIn(){
		Quit.SendMessage ("Message_FadeIn");
	}
}
