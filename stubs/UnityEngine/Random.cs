// Stand-in for UnityEngine.Random (not Unity): a seedable generator over System.Random, the same seed giving the same sequence.
using System;

namespace UnityEngine {
	public static class Random {
		static int s_seed = Environment.TickCount;
		static System.Random s_rng = new System.Random(s_seed);

		public static int seed {
			get { return s_seed; }
			set { s_seed = value; s_rng = new System.Random(value); }
		}

		public static float value { get { return (float)(s_rng.Next() / (double)(int.MaxValue - 1)); } }

		public static int Range(int min, int max) {
			if (min >= max) return min;
			return s_rng.Next(min, max);
		}

		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static Vector2 insideUnitCircle {
			get {
				double angle = value * 2.0 * Math.PI, r = Math.Sqrt(value);
				return new Vector2((float)(Math.Cos(angle) * r), (float)(Math.Sin(angle) * r));
			}
		}
	}
}
