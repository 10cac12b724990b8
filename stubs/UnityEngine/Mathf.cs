// Stand-in for the Unity engine: Mathf and Random.
using System;

namespace UnityEngine {
	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;

		public static float Clamp(float value, float min, float max) {
			return value < min ? min : value > max ? max : value;
		}

		public static int Clamp(int value, int min, int max) {
			return value < min ? min : value > max ? max : value;
		}

		public static float Clamp01(float value) {
			return Clamp(value, 0f, 1f);
		}

		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Clamp01(t);
		}

		public static float Abs(float f) {
			return Math.Abs(f);
		}

		public static float Sqrt(float f) {
			return (float)Math.Sqrt(f);
		}

		// Halves go to the even neighbour.
		public static float Round(float f) {
			return (float)Math.Round(f, MidpointRounding.ToEven);
		}

		public static float Sign(float f) {
			return f >= 0f ? 1f : -1f;
		}

		public static int Min(int a, int b) {
			return a < b ? a : b;
		}

		public static int Max(int a, int b) {
			return a > b ? a : b;
		}
	}

	public static class Random {
		static System.Random rng = new System.Random();

		public static void InitState(int seed) {
			rng = new System.Random(seed);
		}

		// Next() is below int.MaxValue, so this reaches 1 inclusive.
		public static float value {
			get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); }
		}

		public static float Range(float min, float max) {
			return min + (max - min) * value;
		}

		public static int Range(int min, int max) {
			return max <= min ? min : rng.Next(min, max);
		}
	}
}
