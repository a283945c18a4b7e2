/*
 * Implements the effect's begin time, end time and multiplier as saved doubles, so each get reads
 * the save system anew and the effect keeps no state beyond its key.
 */
using System;

/// <summary>
/// A timed income multiplier whose times and multiplier are saved under one key.
/// </summary>
public class TimedEffect : TimedEffectBase
{
	/// <summary>
	/// {0} takes the constructor's save key, e.g. key "Rush" gives "Rush::TimeBegin".
	/// </summary>
	const string SAVE_KEY_TIME_BEGIN = "{0}::TimeBegin";
	const string SAVE_KEY_TIME_END = "{0}::TimeEnd";
	const string SAVE_KEY_MULTIPLIER = "{0}::Multiplier";

	readonly string m_save_key;

	public TimedEffect(string save_key) {
		m_save_key = save_key;
	}

	public override double TimeBegin {
		get { return SaveSystem.get_double(string.Format(SAVE_KEY_TIME_BEGIN, m_save_key), 0d); }
		protected set { SaveSystem.set_double(string.Format(SAVE_KEY_TIME_BEGIN, m_save_key), value); }
	}

	public override double TimeEnd {
		get { return SaveSystem.get_double(string.Format(SAVE_KEY_TIME_END, m_save_key), 0d); }
		protected set { SaveSystem.set_double(string.Format(SAVE_KEY_TIME_END, m_save_key), value); }
	}

	public override double Multiplier {
		// Defaults to 1 when unsaved, so get_bonus adds nothing until a multiplier is set.
		get { return SaveSystem.get_double(string.Format(SAVE_KEY_MULTIPLIER, m_save_key), 1d); }
		set { SaveSystem.set_double(string.Format(SAVE_KEY_MULTIPLIER, m_save_key), value); }
	}
}
