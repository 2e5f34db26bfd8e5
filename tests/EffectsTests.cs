using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsTests : Game
{
	GameObject player;

	[Fact]
	public void EachEffectPlaysItsOwnParticlesTurnedToThePlanet()
	{
		player = Stage(0).gameObject;
		Manager_VisualEffects.Instance.VFXEvent(player, Manager_VisualEffects.VFX.Leaves);
		GameObject leaves = Find("Leaves(Clone)");
		Assert.NotNull(leaves);
		Assert.Null(Find("Hit(Clone)"));
		Assert.True(Vector3.Dot(player.transform.position.normalized, leaves.transform.up) > 0.99f);

		Vector3 cam = Find("Cameras").transform.position;
		Manager_VisualEffects.Instance.VFXEvent(player, Manager_VisualEffects.VFX.Hit);
		Assert.Equal(player.transform.position + player.transform.up * 2f, Find("Hit(Clone)").transform.position);
		Engine.Frame();
		Assert.Equal(1f, (Find("Cameras").transform.position - cam).magnitude, 1);
		Engine.Run(1.1f);
		Assert.Null(Find("Leaves(Clone)"));
	}

	[Fact]
	public void TheCameraZoomsShakesAndStopsFollowing()
	{
		player = Stage(0).gameObject;
		Transform cameras = Find("Cameras").transform;
		float z = cameras.position.z;
		cameras.SendMessage("Message_Zoom", 5f);
		Engine.Frame();
		Assert.Equal(z + 5f, cameras.position.z, 2);

		Vector3 before = cameras.position;
		cameras.SendMessage("Message_Shake");
		Engine.Frame();
		Assert.Equal(1f, (cameras.position - before).magnitude, 1);
		Engine.Run(0.6f);
		Assert.Equal(before, cameras.position);

		cameras.SendMessage("Message_FollowTarget", false);
		Play("tilt 0.3");
		Engine.Run(1f);
		Assert.Equal(before, cameras.position);
	}

	[Fact]
	public void SoundEffectsPlayAtTheSavedFxVolume()
	{
		PlayerPrefs.SetInt("VolumeFX", 4);
		player = Stage(0).gameObject;
		Manager_AudioEffects.Instance.AudioEvent(player, Manager_AudioEffects.AudioClips.TsuyuJumpForwards);
		AudioSource shot = Find("One shot audio").audio;
		Assert.Equal("TsuyuJumpForwards", shot.clip.name);
		Assert.Equal(0.4f, shot.volume, 3);
		Assert.Equal(player.transform.position, shot.transform.position);
	}

	[Fact]
	public void FadersFadeVertexColoursInRealTimeAndDestroyTheirParent()
	{
		player = Stage(0).gameObject;
		Engine.makingPrefabs = true;
		GameObject prefab = new GameObject("Parent");
		GameObject child = new GameObject("Sign");
		child.transform.parent = prefab.transform;
		child.AddComponent<MeshFilter>().mesh.vertices = new Vector3[4];
		Fader fader = child.AddComponent<Fader>();
		fader.vertexMode = fader.realTimeElement = fader.startInvisible = fader.destroyParentOnFadeOut = true;
		Engine.makingPrefabs = false;
		GameObject sign = ((GameObject)Object.Instantiate(prefab)).transform.Find("Sign").gameObject;
		Time.timeScale = 0f;
		Engine.Frame();
		Assert.All(sign.GetComponent<MeshFilter>().mesh.colors, c => Assert.Equal(0f, c.a));
		sign.SendMessage("Message_FadeIn");
		Engine.Run(0.5f);
		Assert.All(sign.GetComponent<MeshFilter>().mesh.colors, c => Assert.Equal(1f, c.a));
		sign.SendMessage("Message_FadeOut");
		Engine.Run(0.5f);
		Assert.Null(Find("Parent(Clone)"));
	}

	[Fact]
	public void TheRainLoopFadesInThenOutAndStops()
	{
		player = Stage(0).gameObject;
		GameObject cloud = Find("Ecosystem").transform.GetChild(0).gameObject;
		Manager_AudioEffects.Instance.StartAudioLoop(cloud, Manager_AudioEffects.AudioClips.Rain);
		Engine.Run(0.5f);
		Assert.Equal("Rain", cloud.audio.clip.name);
		Assert.True(cloud.audio.isPlaying && cloud.audio.loop);
		Assert.True(cloud.audio.volume >= 1f);
		Manager_AudioEffects.Instance.StopAudioLoop(cloud);
		Engine.Run(0.5f);
		Assert.True(cloud.audio.volume < 1f && cloud.audio.isPlaying);
		Engine.Run(1f);
		Assert.False(cloud.audio.isPlaying);
	}
}
