/*
 * Xunit tests for the yaks on a planet stage. Place puts a yak at an angle on the radius-15
 * surface, sets its private heading and enters a state through private ChangeState, so tests can
 * set up hunting, grazing or wandering yaks. Tests then run the engine and check Tsuyu's lives,
 * leaf animations, yak states, particle emitters, the hunger bar and trees.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class YakTests : Game
{
	Tsuyu tsuyu;

	// Puts the yak on the surface at the angle, heading along the tangent, in the given state.
	static Yak Place(GameObject g, float degrees, float heading, Yak.YakStates state)
	{
		Yak yak = g.GetComponent<Yak>();
		float a = degrees * Mathf.Deg2Rad;
		// For example, 70° gives (15cos70, 15sin70, -1) ≈ (5.13, 14.10, -1).
		yak.transform.position = new Vector3(Mathf.Cos(a) * 15f, Mathf.Sin(a) * 15f, -1f);
		// Clears any speed from before, so only the new state drives it.
		yak.rigidbody.velocity = Vector3.zero;
		SetField(yak, "heading", heading);
		// Goes through ChangeState, not the state field, so whatever it does on entering a state
		// also happens.
		typeof(Yak).GetMethod("ChangeState", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(yak, new object[] { state });
		return yak;
	}

	[Fact]
	public void AHuntingYakHitsHer_ALeafFalls_AndAtNoLivesTheStageRestarts()
	{
		tsuyu = Stage(0);
		Place(Find("SimpleYak"), 70f, -1f, Yak.YakStates.Hunting);
		Engine.Run(2f);
		// One hit takes lifes to 2, and the matching leaf falls and fades.
		Assert.Equal(2, Field<int>(tsuyu, "lifes"));
		Assert.True(Find("Leaf2").animation.IsPlaying("fall"));
		Engine.Run(1f);
		Assert.True(Alpha("Leaf2") < 1f);

		Engine.Run(4f);
		// Two more hits a few seconds apart. The output printed after the last one must name a
		// reload of Planetoid0000.
		tsuyu.SendMessage("MessageHit", Vector3.right);
		Engine.Run(4.1f);
		string printed = Printed(() => { tsuyu.SendMessage("MessageHit", Vector3.right); Engine.Run(1f); });
		Assert.Contains("[scene] Planetoid0000", printed);
	}

	[Fact]
	public void YaksRoamThePlanetOnItsSurface()
	{
		tsuyu = Stage(0);
		Transform yak = Find("SimpleYak").transform;
		Vector3 start = yak.position;
		Engine.Run(3f);
		Assert.True((yak.position - start).magnitude > 2f);
		// Roaming keeps the yak on radius 15.
		Assert.Equal(15f, yak.position.magnitude, 1);
		Assert.True(yak.Find("Model").animation.IsPlaying("run") || yak.Find("Model").animation.IsPlaying("idle"));
	}

	[Fact]
	public void AGrazingYakHuntsHerOnlyWhenCloseAndFacingHer()
	{
		tsuyu = Stage(0);
		Yak yak = Place(Find("SimpleYak"), 70f, 1f, Yak.YakStates.Gracing);
		// The same spot with heading +1 does not start a hunt, but heading -1 does, so the heading
		// decides.
		Engine.Run(1.3f);
		Assert.NotEqual(Yak.YakStates.Hunting, yak.state);
		Place(yak.gameObject, 70f, -1f, Yak.YakStates.Gracing);
		Engine.Run(1.3f);
		Assert.Equal(Yak.YakStates.Hunting, yak.state);
		Assert.True(yak.transform.Find("Chasing").particleEmitter.emit);
	}

	[Fact]
	public void YaksMeetingHeadOnFallDizzy()
	{
		tsuyu = Stage(1);
		Transform mark = new GameObject("Mark").transform;
		// A mark at the bottom of the planet (270°). Yaks at 260° and 280° rush it at speed 8 from
		// both sides and meet head-on.
		mark.position = new Vector3(0f, -15f, -1f);
		GameObject other = (GameObject)Object.Instantiate(Find("AngryYak"));
		Yak a = Place(Find("AngryYak"), 260f, -1f, Yak.YakStates.Hunting);
		Yak b = Place(other, 280f, 1f, Yak.YakStates.Hunting);
		foreach(Yak yak in new[] { a, b }) {
			yak.currentTarget = mark;
			yak.rigidbody.velocity = (mark.position - yak.transform.position).normalized * 8f;
		}
		Engine.Run(1f);
		Assert.Equal(Yak.YakStates.Dizzy, a.state);
		Assert.Equal(Yak.YakStates.Dizzy, b.state);
		Assert.True(a.transform.Find("Model").animation.IsPlaying("collide"));
		Engine.Run(5f);
		// Dizziness wears off within 5 seconds, back to Wandering.
		Assert.Equal(Yak.YakStates.Wandering, a.state);
	}

	[Fact]
	public void ADrierYakNearHerSongDriesTheSectorsAndMakesHerDizzy()
	{
		tsuyu = Stage(3);
		Place(Find("DrierYak"), 80f, -1f, Yak.YakStates.Hunting);
		Play("touch 100 300 1.7");
		// A hunting drier yak at 80° turns a 1.7-second song into her Dizzy state and stops the
		// rain in sector 4. She is Idle again after 2 seconds.
		Assert.Equal(Tsuyu.PlayerStates.Dizzy, tsuyu.state);
		Assert.False(Find("Ecosystem").transform.GetChild(4).Find("Rain").particleEmitter.emit);
		Engine.Run(2f);
		Assert.Equal(Tsuyu.PlayerStates.Idle, tsuyu.state);
	}

	[Fact]
	public void AHungryYakEatsATreeAndHerBumpScaresItOff()
	{
		tsuyu = Stage(4);
		Play("touch 100 300 1.3");
		GameObject tree = GameObject.FindGameObjectsWithTag("Tree")[0];
		Transform bar = Find("bar").transform;
		// Starts the yak 3° short of the first tree, heading +1. For a tree at 90° that is 87°.
		HungryYak yak = (HungryYak)Place(Find("HungryYak"), Mathf.Atan2(tree.transform.position.y, tree.transform.position.x) * Mathf.Rad2Deg - 3f, 1f, Yak.YakStates.Wandering);
		yak.targetTree = tree.transform;
		Engine.Run(2f);
		Assert.Equal(Yak.YakStates.Gracing, yak.state);
		float full = bar.localScale.x;
		Engine.Run(5f);
		// A destroyed Unity object compares equal to null, so the tree is gone once eaten. The bar
		// shrinks and sector 4's cloud drops to zero.
		Assert.True(tree == null);
		Assert.True(bar.localScale.x < full);
		Assert.Equal(Vector3.zero, Find("Ecosystem").transform.GetChild(4).localScale);

		GameObject next = GameObject.FindGameObjectsWithTag("Tree")[0];
		yak.targetTree = next.transform;
		typeof(Yak).GetMethod("ChangeState", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(yak, new object[] { Yak.YakStates.Gracing });
		// Putting her on the grazing yak bumps it: it wanders, drops its target, and the tree
		// survives.
		tsuyu.transform.position = yak.transform.position;
		Engine.Run(0.2f);
		Assert.Equal(Yak.YakStates.Wandering, yak.state);
		Assert.Null(yak.targetTree);
		Assert.True(next != null);
	}
}
