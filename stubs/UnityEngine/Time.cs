// Stand-in for UnityEngine's Time (no Unity here): a fixed step per frame, set by Host.Frame, so runs are deterministic.
namespace UnityEngine
{
	public static class Time
	{
		private static float s_timeScale = 1f;

		/// <summary>The frame step times timeScale.</summary>
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		/// <summary>Advances by the unscaled step each frame (not the wall clock).</summary>
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float step)
		{
			unscaledDeltaTime = step;
			deltaTime = step * s_timeScale;
			time += deltaTime;
			realtimeSinceStartup += step;
			frameCount++;
		}

		internal static void Reset()
		{
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
			time = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
			s_timeScale = 1f;
		}
	}
}
