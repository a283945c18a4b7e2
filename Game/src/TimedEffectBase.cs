using System;

/// <summary>
/// An effect that multiplies income from TimeBegin until TimeEnd.
/// </summary>
public abstract class TimedEffectBase
{
	public abstract double TimeBegin { get; protected set; }
	public abstract double TimeEnd { get; protected set; }
	public virtual double Multiplier { get; set; }

	public double SecondsRemaining { get { return Math.Max(0d, TimeEnd - Main.CurrentTime); } }

	public void add_time(double seconds) {
		if (SecondsRemaining <= 0d) {
			set_time(seconds);
			return;
		}
		TimeEnd += seconds;
	}

	public void set_time(double seconds) {
		TimeBegin = Main.CurrentTime;
		TimeEnd = Main.CurrentTime + seconds;
	}

	/// <summary>
	/// The extra that the multiplier adds to an income of value per second over the last time
	/// seconds, for the part of them that the effect covered.
	/// </summary>
	public double get_bonus(double value, double time) {
		double now = Main.CurrentTime;
		double seconds = Math.Max(0d, Math.Min(now, TimeEnd) - Math.Max(now - time, TimeBegin));
		return value * (Multiplier - 1d) * seconds;
	}
}
