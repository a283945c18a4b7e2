// Stand-in for Unity's Time: a simulated clock that the engine driver advances by a fixed step each frame.
using System;

namespace UnityEngine
{
	public static class Time
	{
		#region Variables and Properties

		internal static double s_time = 0.0;
		internal static double s_unscaled_time = 0.0;
		internal static double s_fixed_time = 0.0;
		internal static float s_delta_time = 0.0f;
		internal static float s_unscaled_delta_time = 0.0f;
		internal static int s_frame_count = 0;
		internal static bool s_in_fixed_update = false;
		private static float s_time_scale = 1.0f;

		public static float time { get { return (float)(s_in_fixed_update ? s_fixed_time : s_time); } }
		public static float deltaTime { get { return s_in_fixed_update ? fixedDeltaTime : s_delta_time; } }
		public static float unscaledTime { get { return (float)s_unscaled_time; } }
		public static float unscaledDeltaTime { get { return s_unscaled_delta_time; } }
		/// <summary>
		/// Gives the simulated unscaled clock in this stub, unlike Unity, which reads real elapsed
		/// time.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)s_unscaled_time; } }
		public static float timeSinceLevelLoad { get { return (float)s_time; } }
		/// <summary>
		/// Returns the plain frame delta in this stub, unlike Unity, which smooths it over frames.
		/// </summary>
		public static float smoothDeltaTime { get { return s_delta_time; } }
		public static float fixedTime { get { return (float)s_fixed_time; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get { return s_frame_count; } }

		public static float timeScale
		{
			get { return s_time_scale; }
			set { s_time_scale = Math.Max(0.0f, value); }
		}

		#endregion

		internal static void reset()
		{
			s_time = 0.0;
			s_unscaled_time = 0.0;
			s_fixed_time = 0.0;
			s_delta_time = 0.0f;
			s_unscaled_delta_time = 0.0f;
			s_frame_count = 0;
			s_in_fixed_update = false;
			s_time_scale = 1.0f;
			fixedDeltaTime = 0.02f;
		}
	}
}
