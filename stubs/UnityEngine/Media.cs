// Stand-in for the Unity engine (UnityEngine): legacy Animation and AudioSource, timed by the
// simulated clock; nothing is shown or heard. Clips are named placeholders with a length.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationBlendMode { Blend, Additive }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		public AnimationClip() { }
		public AnimationClip(string name, float length, WrapMode wrapMode = WrapMode.Default) { this.name = name; this.length = length; this.wrapMode = wrapMode; }
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time;
		public float speed = 1f;
		public float weight = 1f;
		public bool enabled;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public float length { get { return clip.length; } }
		internal bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public AnimationClip[] clips = new AnimationClip[0];
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		List<AnimationState> queue = new List<AnimationState>();

		public void AddClip(AnimationClip c, string newName)
		{
			if (!clips.Contains(c)) clips = clips.Append(c).ToArray();
			states[newName] = new AnimationState { clip = c, name = newName, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode };
			if (clip == null) clip = c;
		}
		internal override void OnCloned()
		{
			var old = states;
			states = new Dictionary<string, AnimationState>();
			queue = new List<AnimationState>();
			foreach (var s in old.Values) AddClip(s.clip, s.name);
		}
		public AnimationState this[string n] { get { return states.TryGetValue(n, out AnimationState s) ? s : null; } }
		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }

		public bool isPlaying { get { return states.Values.Any(s => s.enabled); } }
		public bool IsPlaying(string n) { AnimationState s = this[n]; return s != null && s.enabled; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string n) { return Play(n, PlayMode.StopSameLayer); }
		/// <summary>
		/// The mode is ignored and every other state stops whatever its layer, unlike Unity, where
		/// StopSameLayer stops only states on the same layer.
		/// </summary>
		public bool Play(string n, PlayMode mode)
		{
			AnimationState s = this[n];
			if (s == null) { Debug.Log("The animation state " + n + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in states.Values) if (o != s) o.enabled = false;
			queue.Clear();
			s.enabled = true;
			s.time = 0;
			return true;
		}
		/// <summary>
		/// Every CrossFade overload plays the state at once and ignores the fade time and mode,
		/// unlike Unity, which blends over the given time.
		/// </summary>
		public void CrossFade(string n) { Play(n); }
		public void CrossFade(string n, float fade) { Play(n); }
		public void CrossFade(string n, float fade, PlayMode mode) { Play(n); }
		public AnimationState CrossFadeQueued(string n) { return PlayQueued(n, QueueMode.CompleteOthers); }
		public AnimationState CrossFadeQueued(string n, float fade) { return PlayQueued(n, QueueMode.CompleteOthers); }
		public AnimationState CrossFadeQueued(string n, float fade, QueueMode mode) { return PlayQueued(n, mode); }
		public AnimationState PlayQueued(string n) { return PlayQueued(n, QueueMode.CompleteOthers); }
		/// <summary>
		/// The named state itself is queued and returned, unlike Unity, which queues and returns a
		/// new copy of the state.
		/// </summary>
		public AnimationState PlayQueued(string n, QueueMode mode)
		{
			AnimationState s = this[n];
			if (s == null) return null;
			if (mode == QueueMode.PlayNow || !isPlaying) Play(n);
			else queue.Add(s);
			return s;
		}
		public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0; } queue.Clear(); }
		public void Stop(string n) { AnimationState s = this[n]; if (s != null) { s.enabled = false; s.time = 0; } }

		void Tick(float dt)
		{
			if (playAutomatically && clip != null && !autoPlayed) { autoPlayed = true; if (!isPlaying) Play(clip.name); }
			foreach (AnimationState s in states.Values.Where(x => x.enabled).ToList())
			{
				s.time += dt * s.speed;
				if (!s.Loops && (s.speed >= 0 ? s.time >= s.length : s.time <= 0))
				{
					float over = s.speed >= 0 ? s.time - s.length : -s.time;
					s.enabled = false;
					s.time = 0;
					if (queue.Count > 0 && !isPlaying)
					{
						AnimationState next = queue[0];
						queue.RemoveAt(0);
						next.enabled = true;
						next.time = over;
					}
				}
			}
		}
		bool autoPlayed;

		internal static void TickAll(IEnumerable<GameObject> objects, float dt)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.Live)
					foreach (Component c in go.components.ToArray())
						if (c is Animation a && a.enabledFlag) a.Tick(dt);
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		float startedAt = -1f;
		public int oneShots;
		public AudioClip lastOneShot;

		public bool isPlaying { get { return startedAt >= 0 && clip != null && (loop || Time.time - startedAt < clip.length); } }
		public float time { get { return isPlaying ? (Time.time - startedAt) % (clip.length > 0 ? clip.length : 1) : 0; } }
		public void Play() { startedAt = Time.time; }
		/// <summary>
		/// The delay is ignored and playback starts at once, unlike Unity, which waits the given
		/// number of samples.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { startedAt = -1f; }
		/// <summary>
		/// Pause acts like Stop here, unlike Unity, which keeps the playback position while paused.
		/// </summary>
		public void Pause() { startedAt = -1f; }
		public void PlayOneShot(AudioClip c) { oneShots++; lastOneShot = c; }
		public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
		internal override void OnCloned() { startedAt = -1f; }
	}
}
