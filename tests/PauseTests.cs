using UnityEngine;
using Xunit;

public class PauseTests : Game
{
	void Pause()
	{
		Stage(0);
		Play("key escape");
		Engine.Run(0.5f);
	}

	[Fact]
	public void EscapePausesTimeSoftensTheMusicAndStopsHerInput_ASecondClickDoesNothing()
	{
		Pause();
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1, Count("Pause_Manager(Clone)"));
		Assert.Equal(0.25f, Find("Cameras").audio.volume, 3);
		Assert.False(Find("Player").GetComponent<Tsuyu>().enabled);
		Assert.Equal(1f, Alpha("Continue(Clone)"), 3);

		Play("click Pause_Button");
		Engine.Run(1f);
		Assert.Equal(1, Count("Pause_Manager(Clone)"));
	}

	[Fact]
	public void ContinueResumes()
	{
		Pause();
		Play("click Continue(Clone)");
		Engine.Run(1f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0.5f, Find("Cameras").audio.volume, 3);
		Assert.True(Find("Player").GetComponent<Tsuyu>().enabled);
		Assert.Null(Find("Pause_Manager(Clone)"));

		Engine.Run(1f);
		Play("key escape");
		Engine.Run(0.5f);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void AFadedOutRealTimeItemTakesNoClickAndFadesInAgain()
	{
		Pause();
		Engine.Run(0.5f);
		GameObject item = Find("Continue(Clone)");
		item.GetComponent<Fader>().destroyOnFadeOut = false;
		item.SendMessage("Message_FadeOut");
		Engine.Run(0.5f);
		Play("click Continue(Clone)");
		Engine.Run(1f);
		Assert.Equal(0f, Time.timeScale);
		item.SendMessage("Message_FadeIn");
		Engine.Run(0.5f);
		Assert.Equal(1f, Alpha("Continue(Clone)"), 3);
	}

	[Fact]
	public void OptionsLiftTheCameraToTheScrollersAndOkBringsItBack()
	{
		Pause();
		Vector3 cam = Find("Cameras").transform.position;
		Play("click Options(Clone)");
		while(Find("Music(Clone)") == null)
			Engine.Frame();
		Engine.Frame();
		Assert.True(Alpha("Music(Clone)/Scroller/Number(Clone)") < 0.5f);
		Engine.Run(1.5f);
		Assert.Equal(14f, (Find("Cameras").transform.position - cam).magnitude, 1);
		Assert.Equal(1f, Alpha("Music(Clone)"), 3);
		Play("drag Music(Clone)/Scroller 150");
		Assert.InRange(PlayerPrefs.GetInt("VolumeMusic"), 0, 9);

		Play("click OK(Clone)");
		Engine.Run(1.5f);
		Assert.Equal(0f, (Find("Cameras").transform.position - cam).magnitude, 1);
		Assert.True(Find("Cameras").GetComponent<CameraFollowSphere>().enabled);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ExitGoesToTheMenu()
	{
		Pause();
		Play("click Exit(Clone)");
		Engine.Run(1f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}
}
