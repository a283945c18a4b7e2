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

	public double get_bonus(double value, double time) {
		throw new NotImplementedException();
	}
}
