// Stand-in for UnityEngine.Time (Unity engine): simulated clock, a fixed 1/30 s per frame, advanced by EngineHost.
namespace UnityEngine
{
	public sealed class Time
	{
		const float Frame = 1f / 30f;
		static double s_time;
		static double s_realtime;
		static double s_levelStart;
		static int s_frameCount;
		static float s_timeScale = 1f;

		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get { return Frame * s_timeScale; } }
		/// <summary>
		/// fixedTime just mirrors time, and realtimeSinceStartup moves in the same fixed steps,
		/// whereas Unity takes fixedTime from its FixedUpdate steps and realtimeSinceStartup from
		/// the wall clock.
		/// </summary>
		public static float fixedTime { get { return (float)s_time; } }
		internal static float unscaledDeltaTime { get { return Frame; } }
		public static float realtimeSinceStartup { get { return (float)s_realtime; } }
		public static float timeSinceLevelLoad { get { return (float)(s_time - s_levelStart); } }
		public static int frameCount { get { return s_frameCount; } }
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = value; } }

		internal static void Advance()
		{
			s_frameCount++;
			s_time += (double)s_timeScale / 30.0;
			s_realtime += 1.0 / 30.0;
		}
		internal static void LevelLoaded() { s_levelStart = s_time; }
		internal static void Reset()
		{
			s_levelStart = 0.0;
			s_time = 0.0;
			s_realtime = 0.0;
			s_frameCount = 0;
			s_timeScale = 1f;
		}
	}
}
