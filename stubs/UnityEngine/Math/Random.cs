// Stands in for the Unity engine's math types (UnityEngine.Random); not the real library.
// Draws from a System.Random that the host seeds with InitState.
using System;

namespace UnityEngine {

	public static class Random {
		private static System.Random rng = new System.Random();

		public static void InitState(int seed) {
			rng = new System.Random(seed);
		}

		// 0..1, both ends included.
		public static float value {
			get { return rng.Next(0x1000001) / (float)0x1000000; }
		}

		// min included, max excluded; min when they are equal.
		public static int Range(int min, int max) {
			if (min == max) return min;
			if (min < max) return (int)(min + rng.NextInt64((long)max - min));
			return (int)(min - rng.NextInt64((long)min - max));
		}

		// Both ends included.
		public static float Range(float min, float max) {
			return min + (max - min) * value;
		}

		public static Vector3 onUnitSphere {
			get {
				float z = Range(-1f, 1f);
				double phi = rng.NextDouble() * 2.0 * Math.PI;
				float r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
				return new Vector3(r * (float)Math.Cos(phi), r * (float)Math.Sin(phi), z);
			}
		}
	}
}
