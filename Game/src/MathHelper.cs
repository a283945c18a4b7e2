/*
 * Static helpers for integer wrapping, range tests, rounding to multiples, ordinal suffixes,
 * rectangle and circle tests, bit flags, daily time boundaries and 2D vector rotation, reflection
 * and axis snapping. Several are extension methods on Vector2, Vector3, Quaternion and Transform.
 * The methods are independent except round_to_multiple, which picks the nearer result of
 * ceil_to_multiple and floor_to_multiple. The random helpers draw from UnityEngine.Random, so each
 * call advances its shared state.
 */
using System;
using System.Security.Cryptography;
using System.Linq;
using UnityEngine;

public static class MathHelper
{
	private const double SECONDS_PER_MINUTE = 60.0;
	private const double SECONDS_PER_HOUR = 3600.0;

	public static readonly Quaternion QUATERNION_IDENTITY = Quaternion.identity;

	// Wraps value into the inclusive range [min, max]
	// Use for indices and such, but not angles.
	// EX: min = 0, max = 2 returns [0 - 2]
	// If you wanted a 3 item list for choices (4,5 or 6), your min is 4, and max is 6
	// Use this wrap so it returns 4, 5, 6 and not 5, 6, 4
	public static int wrap(int value, int min, int max)	{
		int range = (max - min) + 1;
		if (value < min) {
			// C# % keeps the sign of the dividend, so a value below min is first lifted by whole
			// ranges. Example with min 4 and max 6: range 3, value 2 becomes 2 + 3*(0+1) = 5, and
			// the result is 4 + 1 % 3 = 5.
			value += range * ((min - value) / range + 1);
		}
		return min + (value - min) % range;
	}
	
	// exclusive range = [min, max)
	public static bool within(int index, int min_var, int max_var) {
		return (index >= min_var && index < max_var);
	}
	
	// exclusive range = [min, max)
	public static bool within(float index, float min_var, float max_var) {
		return (index >= min_var && index < max_var);
	}
	
	// inclusive range = [min, max]
	public static bool within_inclusive(int index, int min_var, int max_var) {
		return (index >= min_var && index <= max_var);
	}
	
	// inclusive range = [min, max]
	public static bool within_inclusive(float index, float min_var, float max_var) {
		return (index >= min_var && index <= max_var);
	}
	
	public static double min(double a, double b) {
		if (a < b) {
			return a;
		} else {
			return b;
		}
	}
	
	public static double max(double a, double b) {
		if (a > b) {
			return a;
		} else {
			return b;
		}
	}
	
	public static double clamp(double value, double min, double max) {
		if (value < min) {
			return min;
		} else if (value > max) {
			return max;
		} else {
			return value;
		}
	}
	
	public static Vector3 comp_mult(Vector3 left, Vector3 right) {
		return new Vector3(left.x * right.x, left.y * right.y, left.z * right.z);
	}
	
	/// <summary>
	/// Returns 0 when the max is zero or negative, avoiding a division by zero; the result is not
	/// clamped, so it can exceed 1.
	/// </summary>
	public static float compute_percent(float current_value, float current_max) {
		if (current_max > 0) {
			return current_value / current_max;
		}
		return 0f;
	}
	
	public static double hours_to_seconds(float hours) {
		return hours * SECONDS_PER_HOUR;
	}
	
	public static double minutes_to_seconds(double minutes) {
		return minutes * SECONDS_PER_MINUTE;
	}
	
	// takes an int and returns the ordinal representation of that int, ranging from 0th - #th
	public static string make_ordinal(int val) {
		// Values up to 20 are used as they are, so 11, 12 and 13 get "th". Larger values use their
		// last two digits, then their last digit if still over 20: 112 gives 12 and "112th", 123
		// gives 23, then 3 and "123rd".
		int v = val;
		
		if (val > 20) {
			v = val % 100;
			if (v > 20) {
				v = v % 10;
			}
		}
		
		switch (v) {
			case 1:
				return (val) + "st"; 
			case 2:
				return (val) + "nd"; 
			case 3:
				return (val) + "rd"; 
			default:
				return (val) + "th"; 
		}
	}
	
	// Exclusive (touching rects are not considered intersections)
	public static bool aabb_intersection(Rect A, Rect B) {
		float[] extentA = new float[2] { A.width * 0.5f, A.height * 0.5f};
		float[] extentB = new float[2] { B.width * 0.5f, B.height * 0.5f};
		
		// Rect x and y are the minimum corner, so this term is the distance between the centres.
		// Strict < means touching edges do not count: A at (0,0,2,2) and B at (2,0,2,2) give
		// |0-2+1-1| = 2, which is not less than 2.
		bool is_along_x = Math.Abs(A.x - B.x + extentA[0] - extentB[0]) < extentA[0]+extentB[0];
		bool is_along_y = Math.Abs(A.y - B.y + extentA[1] - extentB[1]) < extentA[1]+extentB[1];
		
		return is_along_x && is_along_y;
	}
	
	public static float random_biased_lerp(float from, float to, float power) {
		// Powers above 1 push t toward 1 and so toward `to`: with power 2 and random 0.5, t = 1 -
		// 0.25 = 0.75. Power 1 gives a uniform pick.
		return Mathf.Lerp(from, to, 1f - Mathf.Pow(UnityEngine.Random.value, power));
	}
	
	public static float convert_360_degrees_to_180_degrees(float in_angle) {
		// Inputs in [0, 360) map to [-180, 180): 270 gives -90 and 180 gives -180.
		float val = in_angle % 360f;
		return (val < 180f ? val : val - 360f);
	}
	
	public static bool is_point_in_circle(float x1, float y1, float x2, float y2, float r) {
		float difx = x1 - x2;
		float dify = y1 - y2;
		// Compares squared distances to avoid a square root; a point exactly on the edge counts as
		// outside.
		return (difx * difx + dify * dify) < (r * r);
	}
	
	public static uint bitwise_value_set(uint value, int index, bool on_off) {
		if (on_off == true) {
			// The mask keeps the shift between 0 and 31, so index 33 sets bit 1.
			value |= (uint) (1 << (index & 0x1F));
		}
		else {
			value &= ~(uint) (1 << (index & 0x1F));
		}
		
		return value;
	}
	
	public static bool bitwise_value_get(uint value, int index) {
		// C# takes int shift counts mod 32, so this reads the same bit that bitwise_value_set
		// writes for any index.
		return ((value & (1 << index)) != 0);
	}
	
	public static bool is_nan(this Vector3 vect) {
		return float.IsNaN(vect.x) || float.IsNaN(vect.y) || float.IsNaN(vect.z);
	}
	
	public static bool is_nan(this Quaternion quat) {
		return float.IsNaN(quat.w) 
		    || float.IsNaN(quat.x) 
			|| float.IsNaN(quat.y) 
			|| float.IsNaN(quat.z);
	}
	
	public static bool approximately(this Vector2 a, Vector2 b) {
		return Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y);
	}
	
	public static bool approximately(this Vector3 a, Vector3 b) {
		return Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y) && Mathf.Approximately(a.z, b.z);
	}
	
	public static void abs(ref Vector3 vector) {
		vector.x = Mathf.Abs(vector.x);
		vector.y = Mathf.Abs(vector.y);
		vector.z = Mathf.Abs(vector.z);
	}
	
	public static void jitter(ref Vector3 vector, Vector3 range) {
		// The range is a copy, so negative components are accepted without changing the caller's
		// vector; each axis is offset by up to ±range.
		abs(ref range);
		vector += new Vector3(
			UnityEngine.Random.Range(-range.x, range.x),
			UnityEngine.Random.Range(-range.y, range.y),
			UnityEngine.Random.Range(-range.z, range.z)
		);
	}
	
	/// <summary>
	/// Ties go to the ceiling: with value 7 and multiple 5, the distances are 3 and 2, so the
	/// result is 5; 7.5 is equidistant and gives 10. Multiple 0 returns the value unrounded.
	/// </summary>
	public static double round_to_multiple(double value, int multiple) {
		if (multiple == 0) {
			return value;
		}
		
		multiple = Math.Abs(multiple);
		double ceil = MathHelper.ceil_to_multiple(value, multiple);
		double floor = MathHelper.floor_to_multiple(value, multiple);
		
		double distance_to_ceil = ceil - value;
		double distance_to_floor = value - floor;
		
		if (distance_to_ceil <= distance_to_floor) {
			return ceil;
		}
		else {
			return floor;
		}
	}
	
	public static double ceil_to_multiple(double value, int multiple) {
		// Rounds up to an integer before rounding to the multiple: 7.2 with multiple 5 gives
		// ceiling 8, 8 % 5 = 3, and (1 + 1) * 5 = 10.
		double ceiling = Math.Ceiling(value);
		if (multiple == 0) {
			return ceiling;
		}
		
		multiple = Mathf.Abs(multiple);
		if (ceiling == multiple) {
			return ceiling;
		}
		
		if (ceiling % multiple == 0) {
			return ceiling;
		}
		
		return ((Math.Floor(ceiling / multiple) + 1) * multiple);
	}
	
	public static double floor_to_multiple(double value, int multiple) {
		// Rounds down to an integer first: 7.8 with multiple 5 gives 7 and then 5; -3.2 gives -4,
		// and Floor(-0.8) * 5 = -5.
		double floor = Math.Floor(value);
		if (multiple == 0) {
			return floor;
		}
		
		multiple = Mathf.Abs(multiple);
		if (floor == multiple) {
			return floor;
		}
		
		if (floor % multiple == 0) {
			return floor;
		}
		
		return (Math.Floor(floor / multiple) * multiple);
	}
	
	/// <summary>
	/// Returns the latest moment at the given time of day that is not after date. At 02:00 with
	/// hour 6, today's 06:00 is later, so yesterday's 06:00 is returned.
	/// </summary>
	public static DateTime floor_to_time(DateTime date, int hour, int minutes = 0, int seconds = 0) {
		DateTime floor_date = new DateTime(date.Year, date.Month, date.Day, hour, minutes, seconds);
		if (date < floor_date) {
			floor_date = floor_date.Subtract(new TimeSpan(1, 0, 0, 0));
		}
		return floor_date;
	}
	
	/// <summary>
	/// Returns the earliest moment at the given time of day that is not before date; an exact match
	/// returns date's own day.
	/// </summary>
	public static DateTime ceil_to_time(DateTime date, int hour, int minutes = 0, int seconds = 0) {
		DateTime ceil_date = new DateTime(date.Year, date.Month, date.Day, hour, minutes, seconds);
		if (date > ceil_date) {
			ceil_date = ceil_date.AddDays(1);
		}
		return ceil_date;
	}
	
	public static void face_direction(this Transform transform, Vector2 direction) {
		Quaternion look = Quaternion.identity;
		// The Vector2 becomes a Vector3 with z 0, so the local +X axis is turned to point along
		// the direction. Any previous local rotation is replaced.
		look.SetFromToRotation(Vector3.right, direction);
		transform.localRotation = look;
	}
	
	public static Vector2 rotate(this Vector2 vector, float radians) {
		float cached_cos = Mathf.Cos(radians);
		float cached_sin = Mathf.Sin(radians);
		
		// The new x is held in a local because the next line still needs the original x. Positive
		// radians turn counterclockwise: (1,0) by π/2 gives about (0,1).
		float x = vector.x * cached_cos - vector.y * cached_sin;
		vector.y = vector.x * cached_sin + vector.y * cached_cos;
		vector.x = x;
		
		return vector;
	}
	
	public static Vector2 reflect(this Vector2 vector, Vector2 surface_normal) {
		// The normal is a local copy, so its length does not matter and the caller's value is
		// unchanged.
		surface_normal.Normalize();
		return vector - 2 * Vector2.Dot(vector, surface_normal) * surface_normal;
	}
	
	public static Vector2 nearest_axis(this Vector2 vector) {
		// When |x| equals |y|, y is kept: (0.5, -0.5) gives (0, -1).
		if (Mathf.Abs(vector.x) > Math.Abs(vector.y)) {
			vector.y = 0;
		}
		else {
			vector.x = 0;
		}
		return vector.normalized;
	}
}
