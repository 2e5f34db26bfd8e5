// Stand-in for the Unity engine's components (not Unity): plain physics with triggers and raycasts,
// camera rays, animation time and events, audio state, particles, renderers and text. Nothing is
// drawn and no sound is made.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
		/// <summary>
		/// Step never reads this flag, so nothing falls on its own in this stub, unlike Unity,
		/// which applies gravity to a body while the flag is true.
		/// </summary>
		public bool useGravity = true;
		public float drag;
		/// <summary>
		/// There is no mass here: force changes velocity as for a mass of 1, and at once, whereas
		/// Unity divides by mass and applies the force at the next physics step.
		/// </summary>
		public void AddForce(Vector3 force) { velocity += force * Time.deltaTime; }
	}

	// A box of the given size round the object's centre, in its own axes.
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal float Radius
		{
			get { Vector3 s = Vector3.Scale(size, transform.lossyScale); return 0.5f * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}
		internal bool Raycast(Ray ray, out float distance)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { size.x / 2f, size.y / 2f, size.z / 2f };
			distance = 0f;
			for(int i = 0; i < 3; i++) {
				if(Math.Abs(ds[i]) < 1e-8f) {
					if(Math.Abs(os[i]) > half[i]) return false;
					continue;
				}
				float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far && far >= 0f;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class LayerMask
	{
		public static int NameToLayer(string name)
		{
			switch(name) {
			case "Default": return 0;
			case "Ignore Raycast": return 2;
			case "GUI": return 8;
			default: return -1;
			}
		}
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			foreach(Collider c in Engine.Components<Collider>())
				if((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out float d) && d <= distance && d < hit.distance)
					hit = new RaycastHit { collider = c, distance = d };
			return hit.collider is not null;
		}

		// Bodies move by their velocity; overlapping colliders where one is a trigger get
		// OnTriggerEnter, OnTriggerStay and OnTriggerExit.
		internal static void Step()
		{
			foreach(Rigidbody b in Engine.Components<Rigidbody>()) {
				if((b.constraints & RigidbodyConstraints.FreezePositionZ) != 0) b.velocity.z = 0f;
				b.velocity *= Mathf.Clamp01(1f - b.drag * Time.deltaTime);
				b.transform.position += b.velocity * Time.deltaTime;
			}
			List<Collider> all = Engine.Components<Collider>();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for(int i = 0; i < all.Count; i++)
				for(int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					// Only pairs with a trigger and at least one rigidbody are tested, and each
					// collider is treated as a sphere of Radius round its centre. Solid colliders
					// never push each other or get OnCollision messages in this stub, unlike
					// Unity.
					if(!(a.isTrigger || b.isTrigger) || (a.rigidbody is null && b.rigidbody is null)) continue;
					float reach = a.Radius + b.Radius;
					if((a.transform.TransformPoint(a.center) - b.transform.TransformPoint(b.center)).sqrMagnitude <= reach * reach) now.Add((a, b));
				}
			foreach((Collider a, Collider b) in now) Tell(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach((Collider a, Collider b) in touching.Where(p => !now.Contains(p))) Tell(a, b, "OnTriggerExit");
			touching = now;
		}
		static void Tell(Collider a, Collider b, string message)
		{
			if(a.destroyed || b.destroyed) return;
			Engine.Send(a.gameObject, message, new object[] { b }, false, false);
			Engine.Send(b.gameObject, message, new object[] { a }, false, false);
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public static Camera main { get { return Engine.Components<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }

		float Tan { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		public Ray ScreenPointToRay(Vector3 p)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 local = new Vector3((2f * p.x / Screen.width - 1f) * Tan * aspect, (2f * p.y / Screen.height - 1f) * Tan, 1f);
			return new Ray(transform.position, transform.rotation * local);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3((l.x / (l.z * Tan * aspect) + 1f) * Screen.width / 2f, (l.y / (l.z * Tan) + 1f) * Screen.height / 2f, l.z);
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}

	public class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float speed = 1f;
		public float time;
		public bool enabled;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return time / clip.length; } set { time = value * clip.length; } }
	}

	// A playing state's time moves by speed * deltaTime, looping or held at its ends; the clip's
	// events are sent to this object when the time passes them.
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		List<AnimationState> states = new List<AnimationState>();

		public void AddClip(AnimationClip clip, string newName) { states.Add(new AnimationState { clip = clip, name = newName }); }
		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play()
		{
			if(clip == null) return false;
			if(!states.Any(s => s.clip == clip)) AddClip(clip, clip.name);
			return Play(states.First(s => s.clip == clip).name);
		}
		public System.Collections.IEnumerator GetEnumerator() { return states.GetEnumerator(); }
		public bool Play(string name)
		{
			AnimationState state = this[name];
			if(state == null) return false;
			foreach(AnimationState s in states.Where(s => s != state)) Stop(s);
			state.enabled = true;
			return true;
		}
		// The others fade out keeping their time; a loop faded back in goes on where it was.
		public void CrossFade(string name, float fadeLength)
		{
			// fadeLength is ignored and the switch is instant, unlike Unity, which blends the
			// states' weights over fadeLength.
			AnimationState state = this[name];
			if(state == null) return;
			foreach(AnimationState s in states.Where(s => s != state)) s.enabled = false;
			if(!state.enabled && state.clip.wrapMode != WrapMode.Loop) state.time = 0f;
			state.enabled = true;
		}
		public void Stop() { states.ForEach(Stop); }
		static void Stop(AnimationState s) { s.enabled = false; s.time = 0f; }

		internal override void EngineAwake() { if(playAutomatically) Play(); }
		internal override void Copied()
		{
			states = states.Select(s => new AnimationState { clip = s.clip, name = s.name, speed = s.speed, time = s.time, enabled = s.enabled }).ToList();
		}

		internal void Advance()
		{
			foreach(AnimationState s in states.Where(s => s.enabled).ToList()) {
				float before = s.time, length = s.clip.length;
				s.time += s.speed * Time.deltaTime;
				foreach(AnimationEvent e in s.clip.events.ToList()) {
					bool passed;
					if(s.clip.wrapMode == WrapMode.Loop && s.speed > 0f) {
						float next = e.time + (Mathf.FloorToInt((before - e.time) / length) + 1) * length;
						passed = next <= s.time;
					}
					else passed = s.speed > 0f ? before < e.time && e.time <= s.time : s.time <= e.time && e.time < before;
					if(passed && !destroyed) SendMessage(e.functionName, e);
				}
				if(s.clip.wrapMode == WrapMode.Loop) s.time = ((s.time % length) + length) % length;
				else s.time = Mathf.Clamp(s.time, 0f, length);
			}
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float time;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; time = 0f; }

		// A "One shot audio" object plays the clip and goes when it ends, as Unity does.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Object.Destroy(go, clip.length);
		}

		internal void Advance()
		{
			if(!isPlaying) return;
			time += Engine.FrameTime;
			if(time < clip.length) return;
			if(loop) time %= clip.length;
			else Stop();
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	// Destroys a one-shot effect after its particles' life.
	public class ParticleAnimator : Component
	{
		public bool autodestruct;
		public float life = 1f;
		internal override void EngineAwake() { if(autodestruct) Object.Destroy(gameObject, life); }
	}

	public class Texture : Object { }

	public class Material : Object
	{
		public Color color = new Color(1f, 1f, 1f);
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
		internal override void Copied() { material = new Material { name = material.name, color = material.color, mainTexture = material.mainTexture }; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Color[] colors = new Color[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
		internal override void Copied() { mesh = new Mesh { name = mesh.name, vertices = mesh.vertices, colors = mesh.colors }; }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}
}
