/*
 * Plays sound effects and music through two audio sources, looking clips up by sound type in a
 * static table that setup fills from Data's serialized list. Mute flags are saved settings,
 * applied to the sources on setup, on each change and when music starts. Music starts, stops and
 * fades through one coroutine at a time, and its handle is kept so that a new request stops the
 * running fade first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviourSingleton<SoundManager>
{
	#region Classes

	[Serializable]
	public class Sound
	{
		[SerializeField] private SoundType m_sound_type = SoundType.ButtonAccept01;
		[SerializeField] private AudioClip m_clip = null;

		public SoundType SoundType { get { return m_sound_type; } }
		public AudioClip Clip { get { return m_clip; } }
	}

	#endregion

	#region Constants

	private const float FADE_DURATION = 0.5f;

	private const string SAVE_KEY_MUTE_MUSIC = "SoundManager::MuteMusic";
	private const string SAVE_KEY_MUTE_SFX = "SoundManager::MuteSFX";

	#endregion

	#region Variables and Properties

	[SerializeField] private AudioSource m_audio_source_music = null;
	[SerializeField] private AudioSource m_audio_source_sfx = null;
	[SerializeField] private List<Sound> m_sounds = new List<Sound>();

	private static Dictionary<SoundType, AudioClip> s_clips = new Dictionary<SoundType, AudioClip>();

	private Coroutine m_coroutine_music = null;

	public bool MuteMusic
	{
		get { return SaveSystem.get_bool(SAVE_KEY_MUTE_MUSIC); }
		set
		{
			SaveSystem.set_bool(SAVE_KEY_MUTE_MUSIC, value);
			if (m_audio_source_music != null)
			{
				m_audio_source_music.mute = value;
			}
		}
	}

	public bool MuteSFX
	{
		get { return SaveSystem.get_bool(SAVE_KEY_MUTE_SFX); }
		set
		{
			SaveSystem.set_bool(SAVE_KEY_MUTE_SFX, value);
			if (m_audio_source_sfx != null)
			{
				m_audio_source_sfx.mute = value;
			}
		}
	}

	#endregion

	#region Public Methods

	public static void setup()
	{
		s_clips.Clear();
		if (Data == null)
		{
			return;
		}

		for (int i = 0, iend = Data.m_sounds.Count; i < iend; ++i)
		{
			Sound sound = Data.m_sounds[i];
			if (sound != null && sound.Clip != null)
			{
				// A later entry with the same sound type overwrites an earlier one, and entries
				// without a clip are skipped.
				s_clips[sound.SoundType] = sound.Clip;
			}
		}

		if (Data.m_audio_source_music != null)
		{
			Data.m_audio_source_music.mute = Data.MuteMusic;
		}

		if (Data.m_audio_source_sfx != null)
		{
			Data.m_audio_source_sfx.mute = Data.MuteSFX;
		}
	}

	public static void play_sound(SoundType sound_type, float delay = 0.0f)
	{
		AudioClip clip = null;
		// Muted sounds and sound types with no clip return without playing.
		if (Data == null || Data.m_audio_source_sfx == null || Data.MuteSFX || !s_clips.TryGetValue(sound_type, out clip))
		{
			return;
		}

		if (delay > 0.0f)
		{
			// The clip is captured here, so the delayed call plays the clip found now.
			wait_to_call(() => Data.m_audio_source_sfx.PlayOneShot(clip), delay);
			return;
		}

		Data.m_audio_source_sfx.PlayOneShot(clip);
	}

	public void play_music(SoundType sound_type, bool is_looped, float delay, bool is_faded)
	{
		AudioClip clip = null;
		if (m_audio_source_music == null || !s_clips.TryGetValue(sound_type, out clip))
		{
			return;
		}

		// Any running fade is stopped first so two coroutines never drive the volume at once.
		stop_coroutine(ref m_coroutine_music);
		m_audio_source_music.clip = clip;
		m_audio_source_music.loop = is_looped;
		m_audio_source_music.mute = MuteMusic;
		// The fade goes from 0 to full volume; unfaded, a duration of 0 skips the loop and sets
		// the volume to 1 at once.
		m_coroutine_music = StartCoroutine(fade_coroutine(delay, is_faded ? FADE_DURATION : 0.0f, 0.0f, 1.0f));
	}

	/// <summary>
	/// Returns how long stopping takes: 0 when nothing plays or the stop is immediate, otherwise
	/// the 0.5-second fade, so callers can wait that long.
	/// </summary>
	public float stop_music(bool is_faded)
	{
		if (m_audio_source_music == null || !m_audio_source_music.isPlaying)
		{
			return 0.0f;
		}

		stop_coroutine(ref m_coroutine_music);
		if (!is_faded)
		{
			m_audio_source_music.Stop();
			return 0.0f;
		}

		m_coroutine_music = StartCoroutine(fade_coroutine(0.0f, FADE_DURATION, m_audio_source_music.volume, 0.0f));
		return FADE_DURATION;
	}

	#endregion

	#region Coroutines

	private IEnumerator fade_coroutine(float delay, float duration, float volume_start, float volume_end)
	{
		if (delay > 0.0f)
		{
			yield return new WaitForSeconds(delay);
		}

		// Only fades that end audible start playback; a fade-out leaves the source playing until
		// it is stopped below.
		if (volume_end > 0.0f && !m_audio_source_music.isPlaying)
		{
			m_audio_source_music.Play();
		}

		float time = 0.0f;
		while (time < duration)
		{
			m_audio_source_music.volume = Mathf.Lerp(volume_start, volume_end, time / duration);
			// Unscaled time keeps fades running while timeScale is 0; for example, 0.25 s into a
			// 0.5 s fade in, the volume is 0.5.
			time += Time.unscaledDeltaTime;
			yield return null;
		}

		m_audio_source_music.volume = volume_end;
		if (volume_end <= 0.0f)
		{
			m_audio_source_music.Stop();
		}

		// Clearing the handle marks that no fade is running.
		m_coroutine_music = null;
	}

	#endregion
}
