using UnityEngine;
using Xunit;

public class MenuTests : Game
{
	void Intro() { Load("Menu", 7f); }

	[Fact]
	public void IntroFadesTheLogoAndPresentsThenShowsTheMenu()
	{
		Load("Menu", 1f);
		Assert.True(Alpha("Logo") > 0.9f);
		Assert.Equal(0f, Alpha("Presents"));
		Engine.Run(3f);
		Assert.Null(Find("Logo"));
		Assert.True(Alpha("Presents") > 0.9f);
		Engine.Run(3f);
		Assert.Null(Find("Presents"));
		foreach(string item in new[] { "Title", "Play", "Options", "Quit" })
			Assert.Equal(1f, Alpha(item));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AClickGrowsAGuiItemAndRunsItsAction_ButNotOneStillHidden()
	{
		Load("Menu", 5f);
		Play("click Options");
		Engine.Run(0.5f);
		Assert.Null(Find("Back"));

		Engine.Run(2f);
		Vector3 size = Find("Options").transform.localScale;
		Play("click Options");
		Assert.True(Find("Options").transform.localScale.x > size.x);
		Engine.Run(1f);
		Assert.NotNull(Find("Back"));
	}

	[Fact]
	public void NewGameSavesTheMusicPlaceFadesOutAndLoadsStageSelection()
	{
		Intro();
		float musicTime = Find("Cameras").audio.time;
		Play("click Play");
		Engine.Run(0.3f);
		Assert.InRange(PlayerPrefs.GetFloat("AudioTime"), musicTime + 1.5f, musicTime + 2f);
		Assert.True(AudioListener.volume < 1f);
		Assert.NotNull(Find("LevelLoader(Clone)"));
		Engine.Run(0.3f);
		Assert.Equal("StageSelection", Application.loadedLevelName);
	}

	[Fact]
	public void OptionsReplaceTheTitleAndBackReturns()
	{
		Intro();
		Play("click Options");
		Engine.Run(1.5f);
		Assert.Null(Find("Title"));
		Assert.Null(Find("Play"));
		foreach(string item in new[] { "Back", "FX", "Music", "Reset", "MeetUs" })
			Assert.Equal(1f, Alpha(item));

		Play("click Back");
		Engine.Run(1.5f);
		foreach(string item in new[] { "Title", "Play", "Options" })
			Assert.Equal(1, Count(item));
		foreach(string item in new[] { "Back", "FX", "Music", "Reset", "MeetUs" })
			Assert.Null(Find(item));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ScrollersSaveTheVolumeAndTheMusicFollowsAtOnce()
	{
		Intro();
		Play("click Options");
		Engine.Run(1.5f);
		Play("drag Music/Scroller 150");
		Assert.Equal(9, PlayerPrefs.GetInt("VolumeMusic"));
		Assert.Equal(0.45f, Find("Cameras").audio.volume, 3);

		Play("drag FX/Scroller -150");
		Assert.Equal(10, PlayerPrefs.GetInt("VolumeFX", 10));
		Play("drag FX/Scroller 250");
		Assert.Equal(8, PlayerPrefs.GetInt("VolumeFX"));
	}

	[Fact]
	public void ResetAsksFirstThenResetsProgress()
	{
		Manager_Playerprefs.Instance.LevelCompleted(1, 0, 0);
		Intro();
		Play("click Options");
		Engine.Run(1.5f);
		Play("click Reset");
		Engine.Run(1f);
		Assert.Equal("Are you sure?", Find("Reset").GetComponent<TextMesh>().text);
		Assert.Equal(2, Manager_Playerprefs.Instance.GetAvailablePlanetsIn(Manager_Playerprefs.PlanetoidSystems.Yakeraan));

		Play("click Reset");
		Engine.Run(1f);
		Assert.Equal("Reset scores", Find("Reset").GetComponent<TextMesh>().text);
		Assert.Equal(1, Manager_Playerprefs.Instance.GetAvailablePlanetsIn(Manager_Playerprefs.PlanetoidSystems.Yakeraan));
	}

	[Fact]
	public void MeetUsOpensTheStudioAddress()
	{
		Intro();
		Play("click Options");
		Engine.Run(1.5f);
		Assert.Contains("[open url] http://www.gamestudio.example/", Printed(() => { Play("click MeetUs"); Engine.Run(1f); }));
	}

	[Fact]
	public void QuitEndsTheProgram()
	{
		Intro();
		Play("click Quit");
		Engine.Run(1f);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void MusicStartsAtItsSavedPlaceWithAFadeIn()
	{
		PlayerPrefs.SetFloat("AudioTime", 70f);
		Load("Menu");
		Engine.Frame();
		Assert.Equal(70f, Find("Cameras").audio.time, 1);
		Assert.True(AudioListener.volume < 0.1f);
		Engine.Run(1.1f);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(50f, PlayerPrefs.GetFloat("AudioTime"));
	}
}
