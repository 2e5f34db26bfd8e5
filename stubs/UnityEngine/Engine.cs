// Stand-in for the Unity engine's runtime (not Unity): a fixed 1/60 s frame that runs Awake, Start,
// Update, coroutines, Invoke, animation, LateUpdate and plain physics, sends messages by name,
// instantiates and destroys objects and loads scenes through the builders that the host registers.
// Engine itself is stand-in only: it is what the host (the example) uses to drive frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Frame advances Time first, then runs Start, physics, Update, coroutines, due Invoke calls,
	/// animation, LateUpdate, audio and due destroys, in that order. A level asked for through
	/// LoadLevel loads only after all of these, at the end of the frame. All scene state sits in
	/// static lists, which LoadScene empties.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		// Objects made while this is set are prefabs: out of the scene, never woken or updated.
		public static bool makingPrefabs;
		public static bool quit;
		public static readonly List<string> errors = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		static readonly List<Pending> destroys = new List<Pending>();
		static List<Component> toAwake;
		static string levelToLoad;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal class Pending
		{
			public MonoBehaviour owner; public string name; public float at; public Object target;
			public Pending(MonoBehaviour owner, string name, float at) { this.owner = owner; this.name = name; this.at = at; }
		}

		public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed); } }
		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		public static void LoadScene(string name)
		{
			if(!scenes.ContainsKey(name)) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach(GameObject g in objects) MarkDestroyed(g);
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			Time.timeSinceLevelLoad = 0f;
			Application.loadedLevelName = name;
			Console.WriteLine("[scene] " + name);
			toAwake = new List<Component>();
			try { scenes[name](); }
			finally {
				List<Component> woken = toAwake;
				toAwake = null;
				foreach(Component c in woken) Awaken(c);
			}
		}
		internal static void RequestLoad(string name) { levelToLoad = name; }

		public static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			// Start is called once on each behaviour, whether it is enabled or not; Unity waits
			// until a disabled script is first enabled.
			Behaviours().Where(b => !b.started).ToList().ForEach(b => { b.started = true; Call(b, "Start"); });
			Physics.Step();
			foreach(MonoBehaviour b in Behaviours().Where(b => b.enabled).ToList()) Call(b, "Update");
			RunCoroutines();
			foreach(Pending p in invokes.Where(p => p.at <= Time.time).ToList()) {
				invokes.Remove(p);
				if(!p.owner.destroyed) Call(p.owner, p.name);
			}
			foreach(Animation a in Components<Animation>()) a.Advance();
			foreach(MonoBehaviour b in Behaviours().Where(b => b.enabled).ToList()) Call(b, "LateUpdate");
			foreach(AudioSource s in Components<AudioSource>()) s.Advance();
			foreach(Pending p in destroys.Where(p => p.at <= Time.time).ToList()) {
				destroys.Remove(p);
				if(p.target is GameObject g) { MarkDestroyed(g); g.transform.parent?.children.Remove(g.transform); }
				else if(!p.target.destroyed) { p.target.destroyed = true; ((Component)p.target).gameObject.components.Remove((Component)p.target); }
			}
			objects.RemoveAll(g => g.destroyed);
			Input.EndFrame();
			if(levelToLoad != null) {
				string name = levelToLoad;
				levelToLoad = null;
				LoadScene(name);
			}
		}
		public static void Run(float seconds)
		{
			for(int i = 0; i < Math.Round(seconds / FrameTime) && !quit; i++) Frame();
		}

		internal static List<T> Components<T>() where T : Component
		{
			return objects.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<T>()).ToList();
		}
		static List<MonoBehaviour> Behaviours() { return Components<MonoBehaviour>(); }

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach(Component c in g.components) c.destroyed = true;
			foreach(Transform t in g.transform.children) MarkDestroyed(t.gameObject);
			coroutines.RemoveAll(c => c.owner.destroyed);
			invokes.RemoveAll(p => p.owner.destroyed);
		}

		internal static void Destroy(Object obj, float delay)
		{
			if(obj is null || obj.destroyed) return;
			destroys.Add(new Pending(null, null, Time.time + delay) { target = obj });
		}

		internal static void Awaken(Component c)
		{
			if(toAwake != null) { toAwake.Add(c); return; }
			if(c.destroyed) return;
			c.EngineAwake();
			if(c is MonoBehaviour) Call(c, "Awake");
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if(methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for(Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				if(found != null) break;
			}
			return methods[(type, name)] = found;
		}

		// Calls a message on one script; an exception is logged and the frame goes on, as in Unity.
		static bool Call(Component target, string name, object[] args = null)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if(m == null) return false;
			int n = m.GetParameters().Length;
			object[] pass = n == 0 ? null : args ?? new object[] { null };
			try {
				object result = m.Invoke(target, pass);
				if(result is IEnumerator routine) StartCoroutine((MonoBehaviour)target, routine, null);
			}
			catch(TargetInvocationException e) {
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + target.GetType().Name + "." + name + ")\n" + e.InnerException.StackTrace);
			}
			return true;
		}

		internal static void Send(GameObject target, string name, object[] args, bool broadcast, bool requireReceiver)
		{
			if(target.destroyed) return;
			List<Component> receivers = broadcast
				? Family(target.transform).SelectMany(t => t.gameObject.components).ToList()
				: target.components.ToList();
			bool received = false;
			foreach(Component c in receivers.OfType<MonoBehaviour>())
				if(!c.destroyed) received |= Call(c, name, args);
			if(!received && requireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver! (" + target.name + ")");
		}
		static IEnumerable<Transform> Family(Transform t)
		{
			return new[] { t }.Concat(t.children.ToList().SelectMany(Family));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(c);
			Resume(c);
			return c;
		}
		static void Resume(Coroutine c)
		{
			c.ranFrame = Time.frameCount;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch(Exception e) {
				Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + c.owner.GetType().Name + " coroutine)\n" + e.StackTrace);
				more = false;
			}
			if(!more) { coroutines.Remove(c); return; }
			// Only WaitForSeconds delays a coroutine here. Any other yielded value, a Coroutine
			// included, resumes it next frame, whereas Unity waits for a yielded Coroutine to
			// finish.
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = wait == null ? 0f : Time.time + wait.seconds;
		}
		static void RunCoroutines()
		{
			foreach(Coroutine c in coroutines.ToList())
				if(coroutines.Contains(c) && !c.owner.destroyed && c.ranFrame < Time.frameCount && Time.time >= c.resumeAt - 1e-5f)
					Resume(c);
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<(Component from, Component to)> pairs = new List<(Component, Component)>();
			GameObject copy = CloneTree(source, map, pairs);
			foreach((Component from, Component to) in pairs) CopyFields(from, to, map);
			copy.name = source.name + "(Clone)";
			if(position.HasValue) copy.transform.position = position.Value;
			if(rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach((Component from, Component to) in pairs) Awaken(to);
			return map[original];
		}
		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach(Component c in source.components.Skip(1)) {
				Component made = (Component)Activator.CreateInstance(c.GetType(), true);
				made.gameObject = copy;
				copy.components.Add(made);
				map[c] = made;
				pairs.Add((c, made));
			}
			foreach(Transform child in source.transform.children) {
				GameObject childCopy = CloneTree(child.gameObject, map, pairs);
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
				childCopy.transform.localScale = child.localScale;
			}
			return copy;
		}
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for(Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				// Every instance field is copied, private and non-serialized ones too, whereas
				// Unity's Instantiate copies only serialized fields. References into the cloned
				// tree are pointed at their copies.
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(from);
					if(v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
					else if(v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType())) {
						Array copy = (Array)a.Clone();
						for(int i = 0; i < copy.Length; i++)
							if(copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
						v = copy;
					}
					f.SetValue(to, v);
				}
			}
			if(from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
			to.Copied();
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		/// <summary>
		/// deltaTime is fixed at 1/60 s times timeScale, and realtimeSinceStartup counts frames;
		/// Unity measures real time for both.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
		static double scaled, sinceLoad;
		public static float time { get { return (float)scaled; } }
		public static float realtimeSinceStartup { get { return frameCount * Engine.FrameTime; } }
		public static float timeSinceLevelLoad { get { return (float)sinceLoad; } internal set { sinceLoad = value; } }
		public static int frameCount { get; private set; }
		internal static void Advance()
		{
			frameCount++;
			scaled += (double)Engine.FrameTime * timeScale;
			sinceLoad += (double)Engine.FrameTime * timeScale;
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void Quit() { Console.WriteLine("[quit]"); Engine.quit = true; }
		public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message)
		{
			Engine.errors.Add(message.ToString());
			Console.WriteLine("[error] " + message);
		}
		/// <summary>
		/// Empty here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed size that code may assign; Unity reports the real screen and lets neither value
		/// be set.
		/// </summary>
		public static int width = 960;
		public static int height = 640;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// Input state; the Set members are stand-in only: the host sets what the player does.
	public static class Input
	{
		public static bool compensateSensors;
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		static readonly HashSet<string> held = new HashSet<string>();
		static HashSet<string> before = new HashSet<string>();
		static bool mouse, mouseBefore;
		static Vector2? touch;
		static bool touchBefore;
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		public static void SetKey(string name, bool down) { if(down) held.Add(name); else held.Remove(name); }
		public static void SetMouse(bool down) { mouse = down; }
		public static void SetTouch(Vector2? position) { touch = position; }

		internal static void BeginFrame()
		{
			// There is at most one touch. It is Began on its first frame and Stationary after
			// that. It never reports Moved or Ended and simply drops out on the frame it lifts,
			// unlike Unity.
			touches = touch.HasValue ? new[] { new Touch { position = touch.Value, phase = touchBefore ? TouchPhase.Stationary : TouchPhase.Began } } : new Touch[0];
			touchBefore = touch.HasValue;
		}
		internal static void EndFrame()
		{
			before = new HashSet<string>(held);
			mouseBefore = mouse;
		}

		static string Name(KeyCode key) { return key.ToString().ToLower(); }
		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(string name) { return held.Contains(name) && !before.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(Name(key)) && before.Contains(Name(key)); }
		/// <summary>
		/// The button name is ignored and the mouse stands in for every button; GetMouseButtonDown
		/// likewise ignores its index.
		/// </summary>
		public static bool GetButtonDown(string button) { return mouse && !mouseBefore; }
		public static bool GetButtonUp(string button) { return !mouse && mouseBefore; }
		public static bool GetMouseButtonDown(int button) { return mouse && !mouseBefore; }
	}

	// Saved values, in memory; the host may name a file that they are loaded from and saved to.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		public static void UseFile(string path)
		{
			file = path;
			if(!System.IO.File.Exists(path)) return;
			foreach(string line in System.IO.File.ReadAllLines(path)) {
				string[] p = line.Split('\t');
				if(p.Length != 3) continue;
				values[p[0]] = p[1] == "i" ? int.Parse(p[2]) : p[1] == "f" ? float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture) : (object)p[2];
			}
		}
		public static void Save()
		{
			if(file == null) return;
			System.IO.File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture)));
		}
		/// <summary>
		/// When a file is named, each Set writes it at once; Unity writes to disk on Save or when
		/// the application quits.
		/// </summary>
		static void Set(string key, object value) { values[key] = value; Save(); }

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); Save(); }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
	}
}
