// The host's part (stand-in for Unity's scene files): each builder makes what a scene would hold,
// the objects that the scripts look up, with their public fields set, the prefabs they instantiate
// and blank placeholder art (empty named clips, textures and sounds). No game logic lives here.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Planet scenes are registered as "Planetoid00" followed by the two-digit index. They therefore
/// match the name Menu_Planet builds only for a system whose enum value is 0: planet 4 of system 0
/// is "Planetoid0004".
/// </summary>
public static class Scenes
{
	/// <summary>
	/// This one count sets both how many planet scenes are registered and how many planet buttons
	/// StageSelection makes.
	/// </summary>
	public const int PlanetCount = 17;
	static readonly int GUI = LayerMask.NameToLayer("GUI");

	public static void Register()
	{
		Engine.RegisterScene("Menu", Menu);
		Engine.RegisterScene("StageSelection", StageSelection);
		for(int i = 0; i < PlanetCount; i++) {
			// The index is copied per pass because a for loop's variable is shared by all passes.
			// Without the copy, every lambda would build the stage for 17.
			int planet = i;
			Engine.RegisterScene("Planetoid00" + i.ToString("00"), () => Stage(planet));
		}
		Engine.RegisterScene("StoryEnds", StoryEnds);
	}

	// Placeholder art and helpers.
	static AnimationClip Clip(string name, float length = 1f, WrapMode mode = WrapMode.ClampForever)
	{
		return new AnimationClip { name = name, length = length, wrapMode = mode };
	}
	static AudioClip Sound(string name, float length = 0.5f) { return new AudioClip { name = name, length = length }; }

	static GameObject Make(string name, Vector3 position, Transform parent = null)
	{
		GameObject g = new GameObject(name);
		if(parent != null) g.transform.parent = parent;
		g.transform.localPosition = position;
		return g;
	}
	/// <summary>
	/// Runs make with Engine.makingPrefabs on and puts back the previous value even if make throws.
	/// Nested calls, such as the Scroller prefabs inside Menu's block, therefore leave the flag on
	/// until the outermost call returns.
	/// </summary>
	static GameObject Prefab(Func<GameObject> make)
	{
		bool before = Engine.makingPrefabs;
		Engine.makingPrefabs = true;
		try { return make(); }
		finally { Engine.makingPrefabs = before; }
	}
	static GameObject Text(string name, Vector3 position, string text, Transform parent = null)
	{
		GameObject g = Make(name, position, parent);
		g.AddComponent<Renderer>();
		g.AddComponent<TextMesh>().text = text;
		return g;
	}
	/// <summary>
	/// Faders destroy their object on fade-out unless told otherwise. The menus turn this off for
	/// objects that must fade in again.
	/// </summary>
	static Fader Fades(GameObject g, bool invisible, bool realTime = false, bool destroy = true)
	{
		Fader f = g.AddComponent<Fader>();
		f.startInvisible = invisible;
		f.realTimeElement = realTime;
		f.destroyOnFadeOut = destroy;
		return f;
	}
	/// <summary>
	/// The object goes on the GUI layer with a box collider 1 high and 0.2 deep. The default width
	/// is 3; the pause button uses 1.
	/// </summary>
	static void Clickable(GameObject g, float width = 3f)
	{
		g.layer = GUI;
		g.AddComponent<Collider>().size = new Vector3(width, 1f, 0.2f);
	}
	/// <summary>
	/// The text, collider, script and fader are stacked on one object. The script and the fader
	/// share the same realTime flag.
	/// </summary>
	static T Button<T>(string name, Vector3 position, string text, bool invisible, bool realTime = false, Transform parent = null) where T : Menu_Plane
	{
		GameObject g = Text(name, position, text, parent);
		Clickable(g);
		T button = g.AddComponent<T>();
		button.realTimeElement = realTime;
		Fades(g, invisible, realTime);
		return button;
	}
	/// <summary>
	/// Plays on wake only when a default clip is given. Each extra clip is added under its own
	/// name, so that Play and CrossFade can find it by that name.
	/// </summary>
	static Animation Animated(GameObject g, AnimationClip defaultClip, params AnimationClip[] clips)
	{
		Animation a = g.AddComponent<Animation>();
		a.clip = defaultClip;
		a.playAutomatically = defaultClip != null;
		foreach(AnimationClip c in clips) a.AddClip(c, c.name);
		return a;
	}

	/// <summary>
	/// The looping music sits on the parent named "Cameras", which LevelLoader and the pause button
	/// find by that name and send messages to. The child tagged "MainCamera" is the one Camera.main
	/// returns.
	/// </summary>
	static GameObject Cameras(Vector3 position, bool loadMusicState)
	{
		GameObject cameras = Make("Cameras", position);
		AudioSource music = cameras.AddComponent<AudioSource>();
		music.clip = Sound("music", 180f);
		music.loop = true;
		cameras.AddComponent<MusicStateController>().LoadStateOnStart = loadMusicState;
		GameObject cam = Make("Main Camera", Vector3.zero, cameras.transform);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		return cameras;
	}
	static void Managers(bool realTimeClicks)
	{
		GameObject managers = Make("Managers", Vector3.zero);
		// Enum.GetNames gives the 19 names in declaration order. The clip at index (int)value is
		// therefore the one named after that value, which is how AudioEvent picks it.
		managers.AddComponent<Manager_AudioEffects>().clips = Enum.GetNames(typeof(Manager_AudioEffects.AudioClips)).Select(n => Sound(n)).ToArray();
		managers.AddComponent<Manager_Clicks>().realTimeElement = realTimeClicks;
	}
	/// <summary>
	/// Each scene makes its own loader prefab, and the buttons Instantiate copies of it.
	/// </summary>
	static GameObject LevelLoader()
	{
		return Prefab(() => {
			GameObject g = Make("LevelLoader", Vector3.zero);
			g.AddComponent<Renderer>();
			g.AddComponent<LevelLoader>().startInvisible = true;
			return g;
		});
	}
	// A labelled volume scroller: the label fades, the child "Scroller" is dragged.
	static GameObject Scroller(string name, Vector3 position, string label, string key, bool realTime)
	{
		return Prefab(() => {
			GameObject g = Text(name, position, label);
			Fades(g, true, realTime);
			// The draggable part sits one unit below its label, tagged "Scroller" and on the GUI
			// layer.
			GameObject s = Make("Scroller", new Vector3(0f, -1f, 0f), g.transform);
			s.tag = "Scroller";
			Clickable(s);
			Menu_ScrollerCounter counter = s.AddComponent<Menu_ScrollerCounter>();
			counter.textPrefab = Prefab(() => Text("Number", Vector3.zero, "")).GetComponent<TextMesh>();
			counter.minValue = 0;
			// The range is 0 to 10, and Manager_AudioEffects divides "VolumeFX" by 10, so 10 is
			// full volume and 0 is silence.
			counter.maxValue = 10;
			counter.playerPrefName = key;
			counter.realTimeElement = realTime;
			counter.destroyOnFadeOut = true;
			return g;
		});
	}

	static void Menu()
	{
		// The intro starts first: it sets the listener's volume that the music then fades in.
		IntroManager intro = Make("IntroManager", Vector3.zero).AddComponent<IntroManager>();
		Cameras(new Vector3(0f, 0f, -10f), true);
		Managers(false);
		GameObject loader = LevelLoader();
		GameObject logo = Text("Logo", Vector3.zero, "Studio logo");
		Fades(logo, true);
		GameObject presents = Text("Presents", Vector3.zero, "presents");
		Fades(presents, true);

		GameObject title = Prefab(() => { GameObject g = Text("Title", new Vector3(0f, 3f, 0f), "Tsuyu"); Fades(g, true); return g; });
		// These locals are declared outside the lambda so the objects it makes can be linked after
		// the block. The block returns null and is run only to have the prefab flag on.
		Menu_Text_NewGame play = null;
		Menu_Text_Options options = null;
		Menu_Text_Back back = null;
		Prefab(() => {
			play = Button<Menu_Text_NewGame>("Play", new Vector3(0f, 1f, 0f), "Play", true);
			play.levelLoaderPrefab = loader;
			options = Button<Menu_Text_Options>("Options", new Vector3(0f, -0.5f, 0f), "Options", true);
			options.fxPrefab = Scroller("FX", new Vector3(-3f, 1.5f, 0f), "FX", "VolumeFX", false);
			options.musicPrefab = Scroller("Music", new Vector3(3f, 1.5f, 0f), "Music", "VolumeMusic", false);
			back = Button<Menu_Text_Back>("Back", new Vector3(0f, -3.5f, 0f), "Back", true);
			// Both destroy themselves once they have made the next items.
			options.GetComponent<Fader>().destroyOnFadeOut = false;
			back.GetComponent<Fader>().destroyOnFadeOut = false;
			options.backPrefab = back.gameObject;
			options.resetPrefab = Button<Menu_ResetGame>("Reset", new Vector3(-3f, -2f, 0f), "Reset scores", true).gameObject;
			options.meetusPrefab = Button<Menu_MeetUs>("MeetUs", new Vector3(3f, -2f, 0f), "Meet us", true).gameObject;
			return null;
		});
		// Options links to Back while Back links to Title, Play and Options, so each can bring
		// back the other. These links are set outside the block because they make no new objects.
		back.titlePrefab = title;
		back.playPrefab = play.gameObject;
		back.optionsPrefab = options.gameObject;

		intro.CyvirixLogo = logo;
		intro.CyvirixFadeInTime = 0.5f;
		intro.CyvirixFadeOutTime = 2f;
		intro.Presents = presents;
		intro.PresentsFadeInTime = 2.5f;
		intro.PresentsFadeOutTime = 2f;
		intro.PrefabTitle = title;
		intro.TitleFadeInTime = 0.5f;
		intro.PrefabPlay = play.gameObject;
		intro.PlayFadeInTime = 1f;
		intro.PrefabOptions = options.gameObject;
		intro.OptionsFadeInTime = 1.2f;
		// Quit is made only as a prefab handed to the intro, unlike Play and Options, which the
		// Back button also links to.
		intro.PrefabQuit = Prefab(() => Button<Menu_ApplicationQuit>("Quit", new Vector3(0f, -2f, 0f), "Quit", true).gameObject);
		intro.QuitInTime = 1.4f;
	}

	static void StageSelection()
	{
		Cameras(new Vector3(0f, 0f, -10f), true);
		Managers(false);
		Make("CBUIManager", Vector3.zero).AddComponent<CBUIManager>();
		GameObject loader = LevelLoader();
		GameObject hub = Make("LevelHub", Vector3.zero);
		Menu_LevelHub levelHub = hub.AddComponent<Menu_LevelHub>();
		// The gate and the planets are made under these two children, so each BroadcastMessage
		// from Menu_LevelHub reaches every button of one group.
		levelHub.gates = Make("Gates", Vector3.zero, hub.transform);
		levelHub.planets = Make("Planets", Vector3.zero, hub.transform);

		// Back starts visible, unlike the planets, which stay invisible until the hub fades them
		// in.
		Back_Button back = Button<Back_Button>("Back", new Vector3(0f, -4.5f, 0f), "Back", false);
		back.levelHub = hub.transform;
		back.levelLoaderPrefab = loader;

		Menu_Gate gate = Button<Menu_Gate>("Yakeraan", Vector3.zero, "Yakeraan", false, false, levelHub.gates.transform);
		gate.system = Manager_Playerprefs.PlanetoidSystems.Yakeraan;
		gate.levelHub = hub.transform;
		gate.backButton = back.gameObject;

		Manager_Menu menu = Make("Manager_Menu", Vector3.zero).AddComponent<Manager_Menu>();
		menu.menuItems = new GameObject[PlanetCount];
		for(int i = 0; i < PlanetCount; i++) {
			// Five buttons per row, 3 apart, with rows 1.5 apart: x = -6 + 3·(i % 5) and y = 3 -
			// 1.5·(i / 5). Planet 7 sits at (0, 1.5) and planet 16 at (-3, -1.5), so the 17
			// buttons fill four rows.
			Menu_Planet planet = Button<Menu_Planet>("Planet" + i.ToString("00"), new Vector3(-6f + 3f * (i % 5), 3f - 1.5f * (i / 5), 0f), "", true, false, levelHub.planets.transform);
			planet.system = Manager_Playerprefs.PlanetoidSystems.Yakeraan;
			planet.planetIndex = i;
			planet.levelLoaderPrefab = loader;
			// Planet buttons are kept when they fade out, so travelling back to the gates and out
			// again can fade the same objects in.
			planet.GetComponent<Fader>().destroyOnFadeOut = false;
			menu.menuItems[i] = planet.gameObject;
		}
		// The gate is kept for the same reason, since "Message_TravelToGates" fades it back in.
		gate.GetComponent<Fader>().destroyOnFadeOut = false;
	}

	static void StoryEnds()
	{
		// Unlike the Menu and StageSelection scenes, this one does not load the stored music state
		// on start.
		Cameras(new Vector3(0f, 0f, -10f), false);
		Managers(false);
		Text("TheEnd", new Vector3(0f, 2f, 0f), "The story ends here. For now.");
		Back_Button back = Button<Back_Button>("Back", new Vector3(0f, -3f, 0f), "Back", false);
		back.levelLoaderPrefab = LevelLoader();
	}

	/// <summary>
	/// A one-shot effect emits at once and destroys itself after its particles' life. The looping
	/// effects made here start with emission off.
	/// </summary>
	static GameObject Particles(string name, Transform parent = null, bool oneShot = true)
	{
		GameObject g = Make(name, Vector3.zero, parent);
		g.AddComponent<ParticleEmitter>().emit = oneShot;
		if(oneShot) g.AddComponent<ParticleAnimator>().autodestruct = true;
		return g;
	}
	/// <summary>
	/// Places the yak on a circle of the given radius in the x-y plane, at z = -1. Its animation
	/// clips sit on the child "Model", and a "Chasing" effect starts off.
	/// </summary>
	static GameObject Yak<T>(string name, float angle, float radius) where T : Yak
	{
		Vector3 position = new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, -1f);
		GameObject g = Make(name, position);
		g.tag = "Yak";
		g.AddComponent<AudioSource>();
		Rigidbody body = g.AddComponent<Rigidbody>();
		body.drag = 1f;
		g.AddComponent<Collider>().size = new Vector3(2f, 2f, 2f);
		g.AddComponent<AnimationClipsYak>();
		g.AddComponent<T>().closeRange = 7f;
		GameObject model = Make("Model", Vector3.zero, g.transform);
		Animated(model, null, Clip("idle", 1f, WrapMode.Loop), Clip("alert"), Clip("run", 0.6f, WrapMode.Loop), Clip("collide"), Clip("hit", 0.5f));
		model.AddComponent<AnimationEventsYak>();
		Particles("Chasing", g.transform, false);
		return g;
	}

	static void Stage(int planet)
	{
		const float radius = 15f;
		GameObject world = Make("World", Vector3.zero);
		// RadiusOf reads half of localScale.x, so a scale of 30 gives the radius of 15 that the
		// bodies on the planet use.
		world.transform.localScale = Vector3.one * radius * 2f;
		world.AddComponent<Renderer>();

		GameObject loader = LevelLoader();
		// Clicks in the stage run in real time, as do the pause menu's buttons made below.
		Managers(true);

		GameObject cameras = Cameras(new Vector3(0f, 50f, -100f), false);
		CameraFollowSphere follow = cameras.AddComponent<CameraFollowSphere>();
		follow.minDistanceZ = -30f;
		// The pause button and the life bar are children of the main camera, so their local
		// positions keep them fixed in view.
		Transform cam = cameras.transform.Find("Main Camera");

		// The pause menu, made when the pause button is clicked.
		GameObject pauseManager = Prefab(() => {
			GameObject g = Make("Pause_Manager", Vector3.zero);
			Menu_Pause_Manager manager = g.AddComponent<Menu_Pause_Manager>();
			Menu_Options options = Button<Menu_Options>("Options", Vector3.zero, "Options", true, true);
			options.MusicPrefab = Scroller("Music", Vector3.zero, "Music", "VolumeMusic", true);
			options.FxPrefab = Scroller("FX", Vector3.zero, "FX", "VolumeFX", true);
			options.BackPrefab = Button<Menu_Ok>("OK", Vector3.zero, "OK", true, true).gameObject;
			Menu_Exit exit = Button<Menu_Exit>("Exit", Vector3.zero, "Exit", true, true);
			exit.targetScene = "Menu";
			exit.levelLoaderPrefab = loader;
			// The pause menu lists Continue, then Options, then Exit. Exit leads to the Menu scene
			// through the stage's own loader.
			manager.MenuElements = new[] { Button<Menu_Continue>("Continue", Vector3.zero, "Continue", true, true).gameObject, options.gameObject, exit.gameObject };
			return g;
		});
		GameObject pause = Text("Pause_Button", new Vector3(8f, 5f, 10f), "||", cam);
		Clickable(pause, 1f);
		pause.AddComponent<Menu_Pause_Button>().pauseManagerPrefab = pauseManager;

		GameObject gui = Make("Manager_GameGUI", new Vector3(-8f, 5f, 10f), cam);
		// The three leaves sit 1 apart at local x 0, 1 and 2. Each holds a "fall" clip that does
		// not play on wake and a fader that starts visible.
		gui.AddComponent<Manager_GameGUI>().lifeLeaf = Enumerable.Range(0, 3).Select(i => {
			GameObject leaf = Make("Leaf" + i, new Vector3(i, 0f, 0f), gui.transform);
			leaf.AddComponent<Renderer>();
			Animated(leaf, Clip("fall")).playAutomatically = false;
			Fades(leaf, false);
			return leaf;
		}).ToArray();
		Make("bar", new Vector3(-0.6f, 1f, 0.25f), gui.transform).AddComponent<Renderer>();

		// The player starts at (0, 1, 15), which is sqrt(1 + 15²) ≈ 15.03 from the planet's
		// centre.
		GameObject player = Make("Player", new Vector3(0f, 1f, radius));
		player.tag = "Player";
		player.AddComponent<Rigidbody>().drag = 1f;
		player.AddComponent<Collider>().size = new Vector3(1f, 2f, 1f);
		player.AddComponent<AudioSource>().volume = 0f;
		AudioFader chant = player.AddComponent<AudioFader>();
		chant.clip = Sound("chant", 4f);
		chant.maxVolume = 0.5f;
		player.AddComponent<AnimationClipsTsuyu>();
		player.AddComponent<Tsuyu>();
		GameObject model = Make("Model", Vector3.zero, player.transform);
		Animated(model, null, Clip("idle", 1f, WrapMode.Loop), Clip("run", 0.8f, WrapMode.Loop), Clip("jumpA"), Clip("jumpB"), Clip("hit"),
			Clip("play", 1f, WrapMode.Loop), Clip("backjumpA"), Clip("backjumpB"), Clip("cry", 1f, WrapMode.Loop), Clip("doublejumpA"), Clip("doublejumpB"));
		model.AddComponent<AnimationEventsTsuyu>();
		Particles("Chant", player.transform, false);

		Ecosystem ecosystem = Make("Ecosystem", Vector3.zero).AddComponent<Ecosystem>();
		ecosystem.cloudPrefabs = new[] { Prefab(() => {
			GameObject cloud = Make("Cloud", Vector3.zero);
			cloud.AddComponent<Renderer>();
			Animated(cloud, Clip("Take 001"));
			cloud.AddComponent<AudioSource>().volume = 0f;
			cloud.AddComponent<AudioFader>().maxVolume = 1f;
			Particles("Rain", cloud.transform, false);
			return cloud;
		}) };
		ecosystem.treePrefabs = new[] { Prefab(() => {
			GameObject tree = Make("Tree", Vector3.zero);
			tree.tag = "Tree";
			tree.AddComponent<Renderer>();
			Animated(tree, Clip("Take 001"));
			tree.AddComponent<Tree>();
			return tree;
		}) };

		GameObject effects = Make("Manager_VisualEffects", Vector3.zero);
		Manager_VisualEffects vfx = effects.AddComponent<Manager_VisualEffects>();
		Prefab(() => {
			vfx.TinyDustCloudPrefab = Particles("TinyDustCloud");
			vfx.MediumDustCloudPrefab = Particles("MediumDustCloud");
			vfx.BigDustCloudPrefab = Particles("BigDustCloud");
			vfx.CloudPuffPrefab = Particles("CloudPuff");
			vfx.HitPrefab = Particles("Hit");
			vfx.DoubleJumpPrefab = Particles("DoubleJump");
			vfx.LeavesPrefab = Particles("Leaves");
			vfx.EatenTreeParticles = Particles("EatenTree");
			return null;
		});

		Manager_Game game = Make("Manager_Game", Vector3.zero).AddComponent<Manager_Game>();
		// One extra target tree for every three planets: planets 0 to 2 need 3 trees and planet 16
		// needs 8.
		game.nTargetTrees = 3 + planet / 3;
		game.levelLoaderPrefab = loader;
		// The medal textures are in the order gold, silver, bronze.
		game.medalTexture = new[] { new Texture { name = "gold" }, new Texture { name = "silver" }, new Texture { name = "bronze" } };
		game.medalPrefab = Prefab(() => {
			GameObject medal = Make("Medal", Vector3.zero);
			Make("Coin", Vector3.zero, medal.transform).AddComponent<Renderer>();
			return medal;
		});
		game.gameOverText = Prefab(() => {
			GameObject text = Text("GameOverText", Vector3.zero, "");
			text.AddComponent<GameOverText>().startInvisible = true;
			return text;
		});

		// Yaks round the planet: the kinds take turns, more of them on later planets.
		float surface = Mathf.Sqrt(radius * radius - 1f);
		// There are planet / 4 + 1 yaks: one on planets 0 to 3 and five on planet 16. Yak i stands
		// at π·(0.1 + 0.45·i), so i = 0 is at 18° and i = 4 at 342°. At 18° the first yak is at
		// about (14.23, 4.63).
		for(int i = 0; i <= planet / 4; i++) {
			float angle = Mathf.PI * (0.1f + 0.45f * i);
			// The kind cycles through five values, starting from the planet number. On planet 3,
			// yak 0 is a DrierYak and yak 1 a HungryYak.
			switch((planet + i) % 5) {
			case 0: Yak<SimpleYak>("SimpleYak", angle, surface); break;
			case 1: Yak<AngryYak>("AngryYak", angle, surface); break;
			case 2: Yak<BigYak>("BigYak", angle, surface); break;
			case 3: Yak<DrierYak>("DrierYak", angle, surface); break;
			case 4: Yak<HungryYak>("HungryYak", angle, surface).GetComponent<HungryYak>().eatTime = 3f; break;
			}
		}
	}
}
