// A plain stand-in for the Unity engine, written for this game: the built-in components and
// assets. None has engine work behind it: no rendering, no sound data, no animation curves.
using System;

namespace UnityEngine
{
	/// <summary>Moved each fixed step by Engine's plain physics: gravity and a flat ground at height 0.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Light : Behaviour
	{
		public Color color = new Color(1, 1, 1);
		public float intensity = 1f;
	}

	public class Camera : Behaviour
	{
		/// <summary>The enabled camera on the object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				GameObject g = GameObject.FindWithTag("MainCamera");
				Camera camera = g == null ? null : g.GetComponent<Camera>();
				return camera != null && camera.enabled ? camera : null;
			}
		}
	}

	/// <summary>Records the clip that plays.</summary>
	public class Animation : Behaviour
	{
		private string playing;

		public void Play(string animation)
		{
			playing = animation;
		}

		public bool IsPlaying(string name)
		{
			return playing == name;
		}
	}

	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool playOnAwake = true;
		public bool mute;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying;

		/// <summary>Marks the source playing and prints the clip's name: there is no sound here.</summary>
		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("sound: " + (clip == null ? "none" : clip.name));
		}
	}

	public class AudioListener : Behaviour
	{
	}

	/// <summary>A blank placeholder clip: a name and a length, no sound data.</summary>
	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	/// <summary>A blank placeholder material: a name only.</summary>
	public class Material : Object
	{
		public Material(string name)
		{
			this.name = name;
		}
	}
}
