// The host's part (stand-in for Unity's player): loads the Menu, then reads one command a line and
// plays it as input, printing what a player would see. Progress is kept in progress.prefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		// Prefs are loaded before any scene is built, so scripts that read progress in the first
		// scene see what an earlier run stored.
		PlayerPrefs.UseFile("progress.prefs");
		Scenes.Register();
		Engine.LoadScene("Menu");
		// Each command below is handled in Run; "quit" is handled here and never reaches it.
		Console.WriteLine("Commands: wait S | click NAME | drag NAME DX | touch X Y S | tilt X | key NAME | load SCENE | show [NAME] | quit");
		string line;
		// The loop ends on the quit flag, at the end of input, or on a "quit" line.
		while(!Engine.quit && (line = Console.ReadLine()) != null) {
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # are skipped, so a command script can carry its
			// own notes.
			if(words.Length == 0 || words[0].StartsWith("#")) continue;
			if(words[0] == "quit") break;
			try { Console.Write(Run(words)); }
			catch(Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
				Console.WriteLine("? " + line);
			}
		}
		return 0;
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same whatever the machine's locale.
	/// </summary>
	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	// Plays one command; returns what it shows.
	public static string Run(params string[] words)
	{
		switch(words[0]) {
		case "wait":
			Engine.Run(Number(words[1]));
			return "";
		case "click":
		case "drag":
			// The object name is every word after the command, less the last word for drag. For
			// example, "drag Play 2 40" looks up "Play 2" and drags by 40, and "click Main Camera"
			// looks up "Main Camera".
			GameObject target = GameObject.Find(string.Join(" ", words.Skip(1).Take(words[0] == "drag" ? words.Length - 2 : words.Length - 1)));
			if(target == null) return "no object " + words[1] + "\n";
			// The world position is projected to screen pixels, so that a ray cast from this point
			// through the main camera meets the object.
			Vector3 at = Camera.main.WorldToScreenPoint(target.transform.position);
			Input.mousePosition = at;
			Input.SetMouse(true);
			// The button is held down for a frame at the start point before any move, so scripts
			// see the press where it began.
			Engine.Frame();
			if(words[0] == "drag") {
				float dx = Number(words[words.Length - 1]);
				// The drag takes 30 frames, each adding dx/30 to x. With a DX of 60 that is 2
				// pixels a frame, ending 60 pixels right of the start.
				for(int i = 1; i <= 30; i++) {
					Input.mousePosition = at + new Vector3(dx * i / 30f, 0f, 0f);
					Engine.Frame();
				}
			}
			Input.SetMouse(false);
			Engine.Frame();
			return "";
		case "touch":
			Input.SetTouch(new Vector2(Number(words[1]), Number(words[2])));
			// The touch lasts at least one frame, even when S is 0.
			Engine.Run(Math.Max(Number(words[3]), Engine.FrameTime));
			Input.SetTouch(null);
			Engine.Frame();
			return "";
		case "tilt":
			// No frame runs here, so the tilt is first seen by the next command that runs frames.
			Input.acceleration = new Vector3(Number(words[1]), 0f, -1f);
			return "";
		case "key":
			// The key is down for one frame and up for the next, so both the press and the release
			// are seen.
			Input.SetKey(words[1], true);
			Engine.Frame();
			Input.SetKey(words[1], false);
			Engine.Frame();
			return "";
		case "load":
			Application.LoadLevel(words[1]);
			Engine.Frame();
			return "";
		case "show":
			// Only root objects are listed, because Show prints each child under its parent.
			if(words.Length == 1) return string.Concat(Engine.Objects.Where(g => g.transform.parent == null).Select(g => Show(g.transform, 0)));
			GameObject shown = GameObject.Find(string.Join(" ", words.Skip(1)));
			return shown == null ? "no object " + words[1] + "\n" : Show(shown.transform, 0);
		default:
			return "? " + string.Join(" ", words) + "\n";
		}
	}

	/// <summary>
	/// Builds one line per object, indented two spaces per depth, followed by its children
	/// depth-first. Scale, text, alpha, playing states, emitter and sound are added only when
	/// present or not at their defaults. Numbers are printed with two decimals in the invariant
	/// culture.
	/// </summary>
	static string Show(Transform t, int depth)
	{
		GameObject g = t.gameObject;
		List<string> parts = new List<string> { new string(' ', depth * 2) + g.name, "at " + t.position };
		if(t.localScale != Vector3.one) parts.Add("scale " + t.localScale);
		TextMesh text = g.GetComponent<TextMesh>();
		if(text != null && text.text != "") parts.Add("\"" + text.text + "\"");
		if(g.renderer != null) parts.Add("alpha " + g.renderer.material.color.a.ToString("F2", CultureInfo.InvariantCulture));
		if(g.animation != null)
			foreach(AnimationState s in g.animation)
				if(s.enabled) parts.Add("playing " + s.name);
		if(g.particleEmitter != null) parts.Add("particles " + (g.particleEmitter.emit ? "on" : "off"));
		if(g.audio != null && g.audio.isPlaying) parts.Add("sound " + g.audio.clip.name + " volume " + g.audio.volume.ToString("F2", CultureInfo.InvariantCulture));
		return string.Join(", ", parts) + "\n" + string.Concat(Enumerable.Range(0, t.childCount).Select(i => Show(t.GetChild(i), depth + 1)));
	}
}
