using UnityEngine;
using Xunit;

public class ProgressTests : Game
{
	static Manager_Playerprefs Prefs { get { return Manager_Playerprefs.Instance; } }
	const Manager_Playerprefs.PlanetoidSystems Yakeraan = Manager_Playerprefs.PlanetoidSystems.Yakeraan;

	[Fact]
	public void FirstRunKeysOpenOnePlanetOfSeventeenInOneSystem()
	{
		Assert.Equal(1, PlayerPrefs.GetInt("SetPrefs"));
		Assert.Equal(17, Prefs.GetTotalPlanetsIn(Yakeraan));
		Assert.Equal(1, Prefs.GetAvailablePlanetsIn(Yakeraan));
		Assert.Equal(0, Prefs.GetScore(Yakeraan, 0));
		Assert.Equal(-1, Prefs.GetScore(Yakeraan, 1));
		PlayerPrefs.SetInt("TotalSystems", 3);
		PlayerPrefs.SetInt("AvailableSystems", 2);
		Assert.Equal(3, Prefs.GetTotalSystems());
		Assert.Equal(2, Prefs.GetAvailableSystems());
	}

	[Fact]
	public void ACompletedPlanetKeepsItsScoreAndOpensTheNextOnlyTheFirstTime()
	{
		Assert.Equal("StageSelection", Prefs.LevelCompleted(2, 0, 0));
		Assert.Equal(2, Prefs.GetScore(Yakeraan, 0));
		Assert.Equal(0, Prefs.GetScore(Yakeraan, 1));
		Prefs.LevelCompleted(3, 0, 1);
		Prefs.LevelCompleted(1, 0, 0);
		Assert.Equal(1, Prefs.GetScore(Yakeraan, 0));
		Assert.Equal(3, Prefs.GetScore(Yakeraan, 1));
		Assert.Equal(3, Prefs.GetAvailablePlanetsIn(Yakeraan));
	}

	[Fact]
	public void TheLastPlanetEndsTheStory()
	{
		Assert.Equal("StoryEnds", Prefs.LevelCompleted(1, 0, 16));
	}

	[Fact]
	public void CurrentSystemAndPlanetAreKept()
	{
		Prefs.SetCurrentSystem(Yakeraan);
		Prefs.SetCurrentPlanet(5);
		Assert.Equal(0, Prefs.GetCurrentSystem());
		Assert.Equal(5, Prefs.GetCurrentPlanet());
	}

	[Fact]
	public void AMedalFollowsTheLivesLeft()
	{
		Stage(0, false).SendMessage("MessageHit", Vector3.right);
		Engine.Run(1f);
		Play("touch 100 300 3");
		Assert.Equal("silver", Find("Medal(Clone)").transform.Find("Coin").renderer.material.mainTexture.name);
		Assert.Equal(2, Manager_Playerprefs.Instance.GetScore(Yakeraan, 0));
	}
}
