// Stand-in for the Unity engine: audio clips and sources, animation, animator and particle systems. They keep the values set on them; nothing is played or moved.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	// a source plays for its clip's length (or until stopped, when looping)
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		float end = -1f;
		public bool isPlaying { get { return end >= 0f && (loop || Time.time < end); } }
		public void Play() { end = Time.time + (clip == null ? 0f : clip.length); }
		public void Stop() { end = -1f; }
	}

	public class AnimationClip : Object { }

	// the legacy animation player: keeps which clip plays
	public class Animation : Behaviour
	{
		string playing;
		public bool isPlaying { get { return playing != null; } }
		public bool Play(string name) { playing = name; return true; }
		public void Stop(string name) { if (playing == name) playing = null; }
	}

	// keeps the parameters set on it
	public class Animator : Behaviour
	{
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string n, bool v) { bools[n] = v; }
	}

	// no particles are made; the system keeps its timing: it emits from Play for duration (or until Stop, when looping)
	// and is alive until the last particle's lifetime has run out
	public class ParticleSystem : Component
	{
		float began = -1f, stopped = -1f;
		public bool loop = true, playOnAwake = true;
		public float duration = 5f, startLifetime = 5f;
		internal override void awake() { if (playOnAwake) Play(); }
		float end { get { return stopped >= 0f ? stopped : loop ? float.PositiveInfinity : began + duration; } }
		public bool isPlaying { get { return began >= 0f && Time.time < end; } }
		public bool IsAlive() { return began >= 0f && Time.time < end + startLifetime; }
		public void Play() { began = Time.time; stopped = -1f; }
		public void Stop() { if (isPlaying) stopped = Time.time; }
	}
}
