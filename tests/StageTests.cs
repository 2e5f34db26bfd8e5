/*
 * Xunit tests that load planet stages, feed scripted input through Play ("tilt" with a value,
 * "touch" with x, y and a hold time), step the engine and check what changed. Checks cover Tsuyu's
 * state and her place on the 15-unit surface, spawned effect clones, audio clips still playing,
 * cloud scale per sector, tree count, saved progress and the loaded level. In these tests a touch
 * at x 800 jumps, and a held touch at x 100 sings.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests : Game
{
	/// <summary>
	/// Set at the start of each test that uses it, from Stage.
	/// </summary>
	Tsuyu tsuyu;

	static int Sounds(string clip)
	{
		// Counts objects whose audio source is playing the named clip right now, so a clip that
		// has already finished counts as 0. Objects without an audio source are skipped before the
		// clip is read.
		return Engine.Objects.Count(g => g.audio != null && g.audio.isPlaying && g.audio.clip.name == clip);
	}
	/// <summary>
	/// Sector n is the n-th child of Ecosystem, and its localScale shows how far that cloud has
	/// grown.
	/// </summary>
	static Transform Cloud(int sector) { return Find("Ecosystem").transform.GetChild(sector); }
	static int Trees() { return GameObject.FindGameObjectsWithTag("Tree").Length; }
	// Counts the stops of her chant loop.
	class ChantStops : MonoBehaviour
	{
		public int count;
		/// <summary>
		/// Unity's SendMessage calls this by name. Adding the component to her object lets a test
		/// count how often the chant loop is stopped.
		/// </summary>
		void Message_StopAudioLoop() { count++; }
	}

	[Fact]
	public void TsuyuWalksInOntoThePlanetIgnoringHitsAndTheCameraSweepsInThenFollows()
	{
		Load("Planetoid0000", 0.1f);
		Transform player = Find("Player").transform;
		// She starts off the play plane, beyond z 14.
		Assert.True(player.position.z > 14f);
		Assert.Equal(Tsuyu.PlayerStates.EnterScene, player.GetComponent<Tsuyu>().state);
		// A hit during EnterScene must not knock her out of walking in.
		player.SendMessage("MessageHit", Vector3.right);
		Engine.Run(6f);
		Assert.Equal(Tsuyu.PlayerStates.Idle, player.GetComponent<Tsuyu>().state);
		// After entering she stands on the z = -1 plane at radius 15.
		Assert.Equal(-1f, player.position.z, 1);
		Assert.Equal(15f, player.position.magnitude, 1);
		Vector3 cam = Find("Cameras").transform.position;
		// Once the sweep ends, the camera sits between z -31 and -30, 8 units above her, and its
		// sphere follow is enabled.
		Assert.InRange(cam.z, -31f, -30f);
		Assert.Equal(player.position.y + 8f, cam.y, 0);
		Assert.True(Find("Cameras").GetComponent<CameraFollowSphere>().enabled);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TiltRunsHerRoundThePlanetWithFootsteps()
	{
		tsuyu = Stage(0, false);
		Play("tilt 0.3");
		Engine.Run(1f);
		Assert.Equal(Tsuyu.PlayerStates.Running, tsuyu.state);
		Assert.True(tsuyu.transform.position.x > 1f);
		// Running keeps her at radius 15, so she moves round the planet, not off it.
		Assert.Equal(15f, tsuyu.transform.position.magnitude, 0);
		Assert.True(Sounds("TsuyuSteps") > 0);
		Assert.True(Count("TinyDustCloud(Clone)") > 0);

		Play("tilt -0.3");
		Engine.Run(2f);
		Assert.True(tsuyu.transform.position.x < 0f);
	}

	[Fact]
	public void ATapJumpsAndLandsWithDustAndASecondTapInTheAirJumpsAgain()
	{
		tsuyu = Stage(0, false);
		Play("touch 800 300 0");
		Assert.Equal(Tsuyu.PlayerStates.JumpingA, tsuyu.state);
		Assert.Equal(1, Sounds("TsuyuJumpForwards"));
		Engine.Run(0.3f);
		Assert.True(tsuyu.transform.position.magnitude > 16f);
		Play("touch 800 300 0");
		Assert.Equal(Tsuyu.PlayerStates.DoubleJumpA, tsuyu.state);
		Assert.Equal(1, Count("DoubleJump(Clone)"));
		// Steps at most 200 frames until she is Idle, so a missed landing fails the next assert
		// and does not hang.
		for(int i = 0; i < 200 && tsuyu.state != Tsuyu.PlayerStates.Idle; i++)
			Engine.Frame();
		Assert.Equal(Tsuyu.PlayerStates.Idle, tsuyu.state);
		Assert.Equal(15f, tsuyu.transform.position.magnitude, 1);
		// Exactly one landing cloud, even after the double jump.
		Assert.Equal(1, Count("MediumDustCloud(Clone)"));
		Assert.Equal(1, Sounds("TsuyuJumpLanding"));
	}

	[Fact]
	public void AJumpWhileTurningIsABackJump()
	{
		tsuyu = Stage(0, false);
		Play("tilt 0.3");
		Engine.Run(1f);
		Play("tilt -0.3");
		// One frame after reversing the tilt she is still turning, and that is when the tap must
		// give the back jump.
		Engine.Frame();
		Play("touch 800 300 0");
		Assert.Equal(Tsuyu.PlayerStates.BackjumpA, tsuyu.state);
	}

	[Fact]
	public void SingingGathersTheCloudsOfHerSectorAndItsNeighboursThenRainGrowsTrees()
	{
		tsuyu = Stage(0, false);
		ChantStops stops = tsuyu.gameObject.AddComponent<ChantStops>();
		// A 1.2-second hold ends with her Idle and the chant loop stopped exactly once.
		Play("touch 100 300 1.2");
		Assert.Equal(Tsuyu.PlayerStates.Idle, tsuyu.state);
		Assert.Equal(1, stops.count);
		Assert.True(Sounds("chant") > 0);
		// The singer's sector 4 and both neighbours reach 1.5. Far sector 10 stays at zero.
		foreach(int sector in new[] { 3, 4, 5 })
			Assert.Equal(Vector3.one * 1.5f, Cloud(sector).localScale);
		Assert.Equal(Vector3.zero, Cloud(10).localScale);
		Assert.True(Cloud(4).Find("Rain").particleEmitter.emit);
		Assert.Equal(1, Sounds("Rain"));
		Assert.True(Trees() >= 1);
		Assert.True(Sounds("TreeSprouts") >= 1);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void HumiditySpreadsAcrossTheSeamBetweenTheLastSectorAndTheFirst()
	{
		// The last planet wants more trees, so she is still singing at the end.
		tsuyu = Stage(16, false);
		// Radius sqrt(14.6² + 3.2²) ≈ 14.95, about 12° round, on sector 0. A 3-second hold spreads
		// two sectors each way, wrapping 15 → 0 → 2, while 13 stays dry.
		tsuyu.transform.position = new Vector3(14.6f, 3.2f, -1f);
		Play("touch 100 300 3");
		foreach(int sector in new[] { 14, 15, 0, 1, 2 })
			Assert.Equal(Vector3.one * 1.5f, Cloud(sector).localScale);
		Assert.Equal(Vector3.zero, Cloud(13).localScale);
	}

	[Fact]
	public void EnoughTreesCompleteThePlanetWithAMedalAndOpenTheNext()
	{
		tsuyu = Stage(0, false);
		Play("touch 100 300 3");
		// The same 3-second hold on stage 0 grows enough trees to end the stage.
		Assert.Equal(Tsuyu.PlayerStates.LeaveScene, tsuyu.state);
		Assert.Equal("gold", Find("Medal(Clone)").transform.Find("Coin").renderer.material.mainTexture.name);
		// The saved string marks the first stage 1, the next 0 and every later one -1.
		Assert.Equal("1 0 -1 -1 -1 -1 -1 -1 -1 -1 -1 -1 -1 -1 -1 -1 -1", PlayerPrefs.GetString("Yakeraan"));
		Engine.Run(3f);
		// Any of the three captions passes.
		Assert.Contains(Find("GameOverText(Clone)").GetComponent<TextMesh>().text, new[] { "Awesome!", "Unbeatable!", "Impressive!" });
		Engine.Run(3f);
		Assert.Equal("StageSelection", Application.loadedLevelName);
	}

	[Fact]
	public void NoSongLetsTheCloudsShrinkAwayAndNothingGrows()
	{
		tsuyu = Stage(0, false);
		Play("touch 100 300 1");
		// A 1-second hold, then 12 idle seconds: the clouds shrink to zero and the rain stops.
		Engine.Run(12f);
		Assert.Equal(Vector3.zero, Cloud(4).localScale);
		Assert.False(Cloud(4).Find("Rain").particleEmitter.emit);
		int trees = Trees();
		Engine.Run(10f);
		// Ten more seconds add no trees, and the level is not left.
		Assert.Equal(trees, Trees());
		Assert.Equal("Planetoid0000", Application.loadedLevelName);
	}
}
