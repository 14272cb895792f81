// Stand-in for UnityEngine.Time: simulated time advanced by EngineHost.Step. deltaTime is the step times
// timeScale and time adds it up; unscaledDeltaTime and realtimeSinceStartup follow the step whatever the
// scale. Does not: read the clock, fixed steps, smoothing, maximumDeltaTime.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float step)
		{
			unscaledDeltaTime = step;
			realtimeSinceStartup += step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			deltaTime = time = unscaledDeltaTime = realtimeSinceStartup = 0f;
			timeScale = 1f;
		}
	}
}
