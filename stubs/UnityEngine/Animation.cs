// Stand-in for Unity's animation, particle and sound components: kept as state over the simulated clock,
// with no output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 60.0f;
		public bool legacy { get; set; } = true;
	}

	public class AnimationState
	{
		internal AnimationClip m_clip;
		internal string m_name;

		public AnimationClip clip { get { return m_clip; } }
		public string name { get { return m_name; } }
		public float length { get { return m_clip != null ? m_clip.length : 0.0f; } }
		/// <summary>
		/// Playback never advances time in this stub, unlike Unity, where it follows the clip.
		/// </summary>
		public float time { get; set; }
		public float speed { get; set; } = 1.0f;
		public bool enabled { get; set; }
		public float weight { get; set; } = 1.0f;

		public float normalizedTime
		{
			get { return length > 0.0f ? time / length : 0.0f; }
			set { time = value * length; }
		}
	}

	/// <summary>
	/// Play(name) plays the clip of that name for its length; isPlaying holds until the clock passes
	/// its end.
	/// </summary>
	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		private string m_playing = null;
		private double m_end_time = 0.0;

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				return m_states.TryGetValue(name, out state) ? state : null;
			}
		}

		public bool isPlaying { get { return m_playing != null && Time.s_time < m_end_time; } }

		public bool IsPlaying(string name)
		{
			return isPlaying && m_playing == name;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_states[newName] = new AnimationState { m_clip = clip, m_name = newName };
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = this[name];
			return state != null ? state.clip : null;
		}

		public int GetClipCount()
		{
			return m_states.Count;
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null && clip != null && clip.name == animation)
			{
				AddClip(clip, animation);
				state = this[animation];
			}
			if (state == null) { return false; }
			m_playing = animation;
			state.enabled = true;
			state.time = 0.0f;
			m_end_time = Time.s_time + state.length / Math.Max(state.speed, 0.0001f);
			return true;
		}

		/// <summary>
		/// Stop only ends playback here; Unity's Stop also rewinds the stopped states.
		/// </summary>
		public void Stop()
		{
			m_playing = null;
		}

		public void Stop(string name)
		{
			if (m_playing == name) { m_playing = null; }
		}

		public void Rewind()
		{
			foreach (AnimationState state in m_states.Values) { state.time = 0.0f; }
		}

		/// <summary>
		/// Does nothing here; Unity applies the animations' current state to the object.
		/// </summary>
		public void Sample()
		{
		}
	}

	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	/// <summary>
	/// Evaluates linearly between its keys.
	/// </summary>
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];

		public AnimationCurve()
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys ?? new Keyframe[0];
		}

		public int length { get { return keys.Length; } }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		/// <summary>
		/// A straight line here; Unity's curve eases in and out.
		/// </summary>
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return Linear(timeStart, valueStart, timeEnd, valueEnd);
		}

		public float Evaluate(float time)
		{
			if (keys.Length == 0) { return 0.0f; }
			if (time <= keys[0].time) { return keys[0].value; }
			for (int i = 1; i < keys.Length; ++i)
			{
				if (time > keys[i].time) { continue; }
				Keyframe a = keys[i - 1];
				Keyframe b = keys[i];
				return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();

		public float speed { get; set; } = 1.0f;
		internal string m_state;

		public void SetTrigger(string name) { m_parameters[name] = true; }
		public void ResetTrigger(string name) { m_parameters[name] = false; }
		public void SetBool(string name, bool value) { m_parameters[name] = value; }
		public bool GetBool(string name) { return m_parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public void SetInteger(string name, int value) { m_parameters[name] = value; }
		public int GetInteger(string name) { return m_parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
		public void SetFloat(string name, float value) { m_parameters[name] = value; }
		public float GetFloat(string name) { return m_parameters.TryGetValue(name, out object v) && v is float f ? f : 0.0f; }
		/// <summary>
		/// Only the state name is kept; layer, normalizedTime and transitions are ignored, unlike
		/// Unity.
		/// </summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { m_state = stateName; }
	}

	public class ParticleSystem : Component
	{
		private bool m_playing = false;
		private bool m_paused = false;

		public bool isPlaying { get { return m_playing && !m_paused; } }
		public bool isPaused { get { return m_paused; } }
		public bool isStopped { get { return !m_playing; } }
		/// <summary>
		/// Always 0, and Clear is empty, since this stub emits no particles; Unity counts and
		/// removes live ones.
		/// </summary>
		public int particleCount { get { return 0; } }

		public void Play(bool withChildren = true)
		{
			for_each(withChildren, x => { x.m_playing = true; x.m_paused = false; });
		}

		public void Pause(bool withChildren = true)
		{
			for_each(withChildren, x => { if (x.m_playing) { x.m_paused = true; } });
		}

		public void Stop(bool withChildren = true)
		{
			for_each(withChildren, x => { x.m_playing = false; x.m_paused = false; });
		}

		public void Clear(bool withChildren = true)
		{
		}

		private void for_each(bool with_children, Action<ParticleSystem> action)
		{
			if (!with_children) { action(this); return; }
			foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true)) { action(system); }
		}
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		private bool m_playing = false;
		private double m_end_time = 0.0;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1.0f;
		public float pitch { get; set; } = 1.0f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		/// <summary>
		/// The end time ignores pitch, which in Unity changes how long a clip plays.
		/// </summary>
		public bool isPlaying { get { return m_playing && (loop || Time.s_time < m_end_time); } }

		public void Play()
		{
			m_playing = clip != null;
			m_end_time = Time.s_time + (clip != null ? clip.length : 0.0f);
		}

		public void Stop() { m_playing = false; }
		public void Pause() { m_playing = false; }

		/// <summary>
		/// Plays nothing here; Unity plays the clip once over the current sound.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1.0f)
		{
		}
	}
}
