// Stand-in for UnityEngine.Mathf and Random (Unity engine): float math and a seedable random source.
using System;

namespace UnityEngine
{
	public struct Mathf
	{
		public const float Deg2Rad = 0.0174532924f;
		public const float Rad2Deg = 57.29578f;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan(float f) { return (float)Math.Atan(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float MoveTowards(float current, float target, float maxDelta)
		{
			return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		}
		/// <summary>
		/// Unity clamps this result into the range 0 to length, but this stub does not, so float
		/// rounding can leave it slightly outside that range.
		/// </summary>
		public static float Repeat(float t, float length) { return t - Floor(t / length) * length; }
	}

	public sealed class Random
	{
		static int s_seed;
		/// <summary>
		/// This starts from the fixed seed 0, so every run gives the same sequence unless seed is
		/// set; Unity seeds its generator differently at each startup.
		/// </summary>
		static System.Random s_random = new System.Random(0);

		public static int seed { get { return s_seed; } set { s_seed = value; s_random = new System.Random(value); } }
		/// <summary>
		/// NextDouble never returns 1, so max itself is never produced here, whereas Unity's float
		/// Range can return both min and max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }
	}
}
