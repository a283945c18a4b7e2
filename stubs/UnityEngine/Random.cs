// Stand-in for Unity's Random: a seedable xorshift128 generator; the fixed default seed makes runs repeat.
using System;

namespace UnityEngine
{
	public static class Random
	{
		#region Variables and Properties

		[Serializable]
		public struct State
		{
			internal uint s0;
			internal uint s1;
			internal uint s2;
			internal uint s3;
		}

		internal const int DEFAULT_SEED = 12345;

		private static State s_state = seeded(DEFAULT_SEED);
		private static int s_seed = DEFAULT_SEED;

		public static State state
		{
			get { return s_state; }
			set { s_state = value; }
		}

		public static int seed
		{
			get { return s_seed; }
			set { InitState(value); }
		}

		public static float value { get { return (next() & 0x7FFFFF) / 8388607.0f; } }

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = value * Mathf.PI * 2.0f;
				float radius = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
			}
		}

		#endregion

		#region Functions

		public static void InitState(int seed)
		{
			s_seed = seed;
			s_state = seeded(seed);
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static int Range(int min, int max)
		{
			if (max <= min) { return min; }
			return (int)(min + (long)(next() % (ulong)((long)max - min)));
		}

		private static State seeded(int seed)
		{
			State state = new State();
			state.s0 = (uint)seed;
			state.s1 = state.s0 * 1812433253u + 1u;
			state.s2 = state.s1 * 1812433253u + 1u;
			state.s3 = state.s2 * 1812433253u + 1u;
			return state;
		}

		private static uint next()
		{
			uint t = s_state.s0 ^ (s_state.s0 << 11);
			s_state.s0 = s_state.s1;
			s_state.s1 = s_state.s2;
			s_state.s2 = s_state.s3;
			s_state.s3 = s_state.s3 ^ (s_state.s3 >> 19) ^ t ^ (t >> 8);
			return s_state.s3;
		}

		#endregion
	}
}
