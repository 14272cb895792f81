// Stand-in for GoKitLite's easing functions (namespace GoKitLiteEasing): the ones the game names, as the standard
// formulas on a progress t from 0 to 1. No other easings.
namespace GoKitLiteEasing
{
	public static class Linear
	{
		public static float EaseNone(float t) { return t; }
	}

	public static class Quadratic
	{
		public static float EaseIn(float t) { return t * t; }
		public static float EaseOut(float t) { return t * (2f - t); }
		public static float EaseInOut(float t) { return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t); }
	}

	public static class Back
	{
		const float s = 1.70158f;

		public static float EaseIn(float t) { return t * t * ((s + 1f) * t - s); }
		public static float EaseOut(float t) { t -= 1f; return t * t * ((s + 1f) * t + s) + 1f; }
	}

	public static class Bounce
	{
		public static float EaseOut(float t)
		{
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
