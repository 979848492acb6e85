// Stand-in for the Unity engine: audio, camera, rendering and particle components (state only, no output).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Length in seconds.</summary>
		public float length { get; set; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>Plays on the unscaled clock: a non-looping clip stops after its length.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1, pitch = 1;
		bool playing, paused;
		double start, oneShotEnd;
		float pausedAt;

		public bool isPlaying
		{
			get
			{
				if (Time.ut < oneShotEnd) return true;
				if (playing && !loop && clip != null && Time.ut - start >= clip.length) playing = false;
				return playing;
			}
		}
		public float time
		{
			get
			{
				if (paused) return pausedAt;
				if (!playing || clip == null) return 0;
				float t = (float)Math.Max(Time.ut - start, 0);
				return loop && clip.length > 0 ? t % clip.length : Math.Min(t, clip.length);
			}
			set { if (paused) pausedAt = value; else start = Time.ut - value; }
		}
		public void Play() { playing = true; paused = false; start = Time.ut; }
		public void PlayDelayed(float delay) { playing = true; paused = false; start = Time.ut + delay; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
			// volumeScale is ignored here, whereas Unity scales the one-shot's volume by it. Only
			// the latest end time is kept, so isPlaying stays true until the longest one-shot has
			// run out.
			if (clip != null) oneShotEnd = Math.Max(oneShotEnd, Time.ut + clip.length);
		}
		public void Stop() { playing = paused = false; oneShotEnd = 0; }
		public void Pause() { if (playing) { pausedAt = time; playing = false; paused = true; } }
		public void UnPause() { if (paused) { paused = false; playing = true; start = Time.ut - pausedAt; } }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
		public static float volume = 1;
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth, orthographicSize = 5;
		public bool orthographic;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
		public int cullingMask = -1;
		/// <summary>First enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (var c in PlayerLoop.cameras) if (!c.destroyed && c.enabled && c.go.tag == "MainCamera" && c.go.activeInHierarchy) return c;
				return null;
			}
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> known = new();
		/// <summary>Returns a shader with that name (made on first request).</summary>
		public static Shader Find(string name)
		{
			// Any name gives a shader here, made on first request and shared on later requests.
			// Unity's Shader.Find returns null for a name it does not know, so a null test on the
			// result never succeeds in this stub.
			if (!known.TryGetValue(name, out var s)) known[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
		public Material(Material source)
		{
			shader = source.shader; mainTexture = source.mainTexture; color = source.color; name = source.name;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		bool instanced;
		public Material sharedMaterial
		{
			get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}
		/// <summary>Own copy of the shared material, made on first access as Unity does.</summary>
		public Material material
		{
			get
			{
				if (!instanced && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" }; instanced = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; instanced = true; }
		}
		/// <summary>
		/// Unity's materials getter hands out instanced copies of every material, as material does
		/// for the first. This stub returns the shared array itself, so writing into it changes the
		/// shared materials.
		/// </summary>
		public Material[] materials { get => sharedMaterials; set => sharedMaterials = value ?? new Material[0]; }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time = 5; }

	public static class RenderSettings
	{
		public static bool fog;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f), fogColor = Color.gray;
		public static float fogStartDistance, fogEndDistance = 300;
		public static Material skybox;
	}

	public enum ParticleSystemSimulationSpace { Local, World }

	/// <summary>Alive from Play until duration scaled seconds have passed (or until Stop when looping).</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1;
		public bool loop;
		public ParticleSystemSimulationSpace simulationSpace;
		bool playing;
		double until;

		ParticleSystem[] Systems(bool withChildren) => withChildren ? go.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		public void Play(bool withChildren = true) { foreach (var p in Systems(withChildren)) { p.playing = true; p.until = Time.t + p.duration; } }
		public void Stop(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.playing = false; }
		/// <summary>
		/// The body is empty. Unity's Clear removes the particles already emitted, while here
		/// playing and the end time are left as they were.
		/// </summary>
		public void Clear(bool withChildren = true) { }
		public bool isPlaying => playing && (loop || Time.t < until);
		public bool isStopped => !isPlaying;
		public bool IsAlive(bool withChildren = true) => Array.Exists(Systems(withChildren), p => p.isPlaying);
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public float fillAmount = 1;
		public Color color = Color.white;
	}
}
