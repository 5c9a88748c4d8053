// Stand-in for the Unity engine's audio and rendering components. Nothing is heard or drawn:
// each part keeps its state (playing, visible, text, colour, particle count) for the scripts
// and the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>Plays until its clip's length in game time has passed, unless it loops, or until Stop.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		/// <summary>Plays once its object's Awake pass is done.</summary>
		public bool playOnAwake;
		internal bool woke;
		bool playing;
		float started;

		public void Play() { playing = clip != null; started = Time.time; }
		public void Stop() { playing = false; }
		public bool isPlaying { get { return playing && (loop || Time.time - started < clip.length); } }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		internal override void OnCloned() { material = new Material { color = material.color }; }
	}

	public class TrailRenderer : Renderer
	{
		public float time = 0;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public float range = 10;
	}

	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(string name) : base(name) { }
	}

	public class MovieTexture : Texture
	{
		public bool isPlaying;
		public MovieTexture(string name) : base(name) { }
		public void Play() { isPlaying = true; }
	}

	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class GUIText : GUIElement
	{
		public string text = "";
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The scene's first camera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.Objects)
					if (go.activeSelf && go.camera && go.camera.enabled) return go.camera;
				return null;
			}
		}
	}

	public class GUISkin : Object { }

	/// <summary>
	/// While emit is on it adds particles at minEmission a second, each living minEnergy seconds;
	/// a oneShot emitter instead adds minEmission particles at once each time emit turns on.
	/// </summary>
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public bool oneShot;
		public float minSize = 0.1f, maxSize = 0.1f;
		public float minEmission = 50, minEnergy = 1;
		public Vector3 localVelocity = Vector3.zero;
		List<float> born = new List<float>();
		float owed;
		bool wasEmitting;

		public int particleCount { get { return born.Count; } }

		internal override void OnCloned() { born = new List<float>(); owed = 0; wasEmitting = false; }

		internal void Simulate()
		{
			born.RemoveAll(t => Time.time - t >= minEnergy);
			int add = 0;
			if (oneShot) { if (emit && !wasEmitting) add = (int)minEmission; }
			else if (emit)
			{
				owed += minEmission * Time.deltaTime;
				add = (int)owed;
				owed -= add;
			}
			wasEmitting = emit;
			for (int i = 0; i < add; i++) born.Add(Time.time);
		}
	}
}

/// <summary>Stand-in for the MotionBlur image effect: keeps its blur amount, draws nothing.</summary>
public class MotionBlur : UnityEngine.MonoBehaviour
{
	public float blurAmount = 0.8f;
}
