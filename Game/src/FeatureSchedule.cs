using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The dates of one run of a timed feature (a festival or a tournament), in UTC: it is previewed,
/// active, scored, concluding, then over. A phase whose start equals the next one's is skipped.
/// </summary>
[Serializable]
public class FeatureSchedule
{
	[SerializeField] private string m_date_preview;
	[SerializeField] private string m_date_active;
	[SerializeField] private string m_date_scoring;
	[SerializeField] private string m_date_concluding;
	[SerializeField] private string m_date_end;

	private static readonly FeatureState[] STATES = { FeatureState.Preview, FeatureState.Active, FeatureState.Scoring, FeatureState.Concluding };

	/// <summary>
	/// Names the run in save keys: its active date.
	/// </summary>
	public string UniqueID
	{
		get { return m_date_active; }
	}

	/// <summary>
	/// The phase at the date, with the seconds until the next phase; Invalid outside the run.
	/// </summary>
	public FeatureState get_state(DateTime date, out double seconds_remaining)
	{
		DateTime[] dates = { parse(m_date_preview), parse(m_date_active), parse(m_date_scoring), parse(m_date_concluding), parse(m_date_end) };
		for (int i = 0; i < STATES.Length; ++i)
		{
			if (date >= dates[i] && date < dates[i + 1])
			{
				seconds_remaining = (dates[i + 1] - date).TotalSeconds;
				return STATES[i];
			}
		}

		seconds_remaining = 0d;
		return FeatureState.Invalid;
	}

	private static DateTime parse(string date)
	{
		return DateTime.Parse(date, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
	}
}
