using UnityEngine;
using Xunit;

public class StageSelectionTests : Game
{
	[Fact]
	public void AGateLeadsToItsPlanetsAndOnlyAnOpenPlanetLoadsItsStage()
	{
		Load("StageSelection", 0.5f);
		Play("click Yakeraan");
		Engine.Run(1f);
		Assert.Equal(0f, Alpha("Yakeraan"));
		Assert.Equal(1f, Alpha("Planet00"));
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentSystem", -1));
		Assert.Equal("1: Open", Find("Planet00").GetComponent<TextMesh>().text);
		Assert.Equal("2: Locked", Find("Planet01").GetComponent<TextMesh>().text);

		Play("click Planet01");
		Engine.Run(1f);
		Play("click Planet01");
		Engine.Run(1f);
		Assert.Null(Find("LevelLoader(Clone)"));

		Play("click Planet00");
		Engine.Run(1f);
		Assert.Equal("StageSelection", Application.loadedLevelName);
		Play("click Planet00");
		Engine.Run(1f);
		Assert.Equal("Planetoid0000", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentPlanet", -1));
	}

	[Fact]
	public void ClickingAnotherPlanetDeselectsTheOneBefore()
	{
		Load("StageSelection", 0.5f);
		Play("click Yakeraan");
		Engine.Run(1f);
		Play("click Planet00");
		Engine.Run(1f);
		Play("click Planet01");
		Engine.Run(1f);
		Play("click Planet00");
		Engine.Run(1f);
		Assert.Equal("StageSelection", Application.loadedLevelName);
	}

	[Fact]
	public void BackGoesFromThePlanetsToTheGatesThenToTheMenu()
	{
		Load("StageSelection", 0.5f);
		Play("click Yakeraan");
		Engine.Run(1f);
		Play("click Back");
		Engine.Run(1f);
		Assert.Equal(1f, Alpha("Yakeraan"));
		Assert.Equal(0f, Alpha("Planet00"));
		Assert.Equal("StageSelection", Application.loadedLevelName);

		Play("click Back");
		Engine.Run(1f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void AnInterstitialShowsOnlyOnceMoreThanOnePlanetIsOpen()
	{
		Assert.DoesNotContain("show interstitial", Printed(() => Load("StageSelection", 0.1f)));
		Manager_Playerprefs.Instance.LevelCompleted(1, 0, 0);
		Assert.Contains("[ads] show interstitial", Printed(() => Load("StageSelection", 0.1f)));
		Assert.Contains("[ads] back pressed", Printed(() => Play("key escape")));
	}

	[Fact]
	public void TheStoryEndsBackButtonReturnsToTheMenu()
	{
		Load("StoryEnds", 0.5f);
		Play("click Back");
		Engine.Run(1f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}
}
