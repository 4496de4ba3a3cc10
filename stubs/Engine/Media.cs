// Stand-in for the Unity engine (UnityEngine): audio and legacy animation whose state advances with frames.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Each clip lasts one second unless the host sets length, unlike Unity, where length comes
		/// from the clip's audio data.
		/// </summary>
		public float length { get; internal set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time;
		public bool loop, playOnAwake = true;
		bool m_playing;
		float m_oneShot;
		public bool isPlaying => m_playing || m_oneShot > 0;
		public void Play() { if (clip != null) { m_playing = true; time = 0; } }
		public void Stop() { m_playing = false; m_oneShot = 0; time = 0; }
		public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
		public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) m_oneShot = System.Math.Max(m_oneShot, c.length); }
		internal override void Enable() { if (playOnAwake && enabled) Play(); }
		internal override void Tick()
		{
			if (!enabled) return;
			float dt = Time.unscaledDeltaTime * pitch;
			if (m_oneShot > 0) m_oneShot -= dt;
			if (!m_playing || clip == null) return;
			time += dt;
			if (time >= clip.length) { if (loop && clip.length > 0) time %= clip.length; else { m_playing = false; time = 0; } }
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
		internal readonly List<(string function, float time)> m_events = new List<(string, float)>();
	}

	public class AnimationState
	{
		internal Animation m_owner;
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length => clip?.length ?? 0f;
		internal WrapMode Mode => wrapMode != WrapMode.Default ? wrapMode : m_owner.wrapMode != WrapMode.Default ? m_owner.wrapMode : clip?.wrapMode ?? WrapMode.Once;
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		List<AnimationState> m_states = new List<AnimationState>();
		List<string> m_queue = new List<string>();

		public AnimationState this[string name] => m_states.FirstOrDefault(s => s.name == name);
		public IEnumerator GetEnumerator() => m_states.ToArray().GetEnumerator();
		public int GetClipCount() => m_states.Count;
		public AnimationClip GetClip(string name) => this[name]?.clip;
		public void AddClip(AnimationClip c, string newName)
		{
			RemoveClip(newName);
			m_states.Add(new AnimationState { m_owner = this, name = newName, clip = c });
			if (clip == null) clip = c;
		}
		public void RemoveClip(string name) => m_states.RemoveAll(s => s.name == name);
		public void RemoveClip(AnimationClip c) => m_states.RemoveAll(s => s.clip == c);
		public bool isPlaying => m_states.Any(s => s.enabled);
		public bool IsPlaying(string name) => this[name]?.enabled == true;

		public bool Play() => clip != null && Play(m_states.FirstOrDefault(s => s.clip == clip)?.name ?? clip.name);
		public bool Play(string name)
		{
			var st = this[name];
			if (st == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			foreach (var s in m_states) if (s != st && s.layer == st.layer) Stop(s);
			if (!st.enabled) st.time = 0;
			st.enabled = true;
			return true;
		}
		/// <summary>
		/// Both CrossFade overloads switch to the state at once with no fade, unlike Unity, which
		/// blends the weights over fadeLength.
		/// </summary>
		public void CrossFade(string name) => Play(name);
		public void CrossFade(string name, float fadeLength) => Play(name);
		/// <summary>
		/// targetWeight is ignored and the state is only enabled, unlike Unity, which fades the
		/// state's weight toward targetWeight.
		/// </summary>
		public void Blend(string name, float targetWeight = 1f)
		{
			var st = this[name];
			if (st == null) return;
			if (!st.enabled) st.time = 0;
			st.enabled = true;
		}
		public AnimationState PlayQueued(string name) => PlayQueued(name, QueueMode.CompleteOthers);
		public AnimationState PlayQueued(string name, QueueMode queue)
		{
			if (this[name] == null) return null;
			if (queue == QueueMode.PlayNow || !isPlaying) Play(name);
			else m_queue.Add(name);
			return this[name];
		}
		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue) => PlayQueued(name, queue);
		public void Stop() { foreach (var s in m_states) Stop(s); m_queue.Clear(); }
		public void Stop(string name) { if (this[name] is AnimationState s) Stop(s); }
		static void Stop(AnimationState s) { s.enabled = false; s.time = 0; }

		internal override void Enable() { if (enabled && !isPlaying) Play(); }
		internal override void Cloned()
		{
			m_states = m_states.Select(s => new AnimationState { m_owner = this, name = s.name, clip = s.clip, speed = s.speed, wrapMode = s.wrapMode, layer = s.layer }).ToList();
			m_queue = new List<string>();
		}
		internal override void Tick()
		{
			if (!enabled) return;
			foreach (var s in m_states.ToList())
			{
				if (!s.enabled) continue;
				float from = s.time;
				s.time += Time.deltaTime * s.speed;
				var mode = s.Mode;
				// The clip's events go to this object as the playing time passes them, once per pass of a looping clip.
				bool loop = mode == WrapMode.Loop && s.length > 0;
				if (s.clip != null)
					foreach (var e in s.clip.m_events)
						for (float t = e.time + (loop ? s.length * Mathf.Floor(from / s.length) : 0); t <= s.time; t = loop ? t + s.length : float.PositiveInfinity)
							if (t > from) gameObject.SendMessage(e.function, SendMessageOptions.DontRequireReceiver);
				if ((mode == WrapMode.Once || mode == WrapMode.Default) && (s.speed >= 0 ? s.time >= s.length : s.time <= 0)) Stop(s);
			}
			if (m_queue.Count > 0 && !isPlaying) { var n = m_queue[0]; m_queue.RemoveAt(0); Play(n); }
		}
	}
}
