// Stand-in for the Unity engine (not the real engine): Time, advanced by Host.Step.
namespace UnityEngine {
	public static class Time {
		static float scale = 1f;
		internal static float frameDelta, unscaledDelta;
		internal static double now, unscaled, fixedTimeNow, levelLoadTime;
		internal static bool inFixedStep;
		internal static int frames;

		/// <summary>Scaled seconds of this frame (fixedDeltaTime inside FixedUpdate).</summary>
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		/// <summary>Scaled seconds since the start (the fixed step's time inside FixedUpdate).</summary>
		public static float time { get { return (float)(inFixedStep ? fixedTimeNow : now); } }
		public static float timeScale {
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}
		public static float fixedDeltaTime = 0.02f;
		public static float unscaledDeltaTime { get { return unscaledDelta; } }
		public static float unscaledTime { get { return (float)unscaled; } }
		/// <summary>Simulated real time: the sum of Host.frameTime over the frames run.</summary>
		public static float realtimeSinceStartup { get { return (float)unscaled; } }
		public static int frameCount { get { return frames; } }
		public static float timeSinceLevelLoad { get { return (float)((inFixedStep ? fixedTimeNow : now) - levelLoadTime); } }

		internal static void Reset() {
			scale = 1f;
			fixedDeltaTime = 0.02f;
			frameDelta = unscaledDelta = 0f;
			now = unscaled = fixedTimeNow = levelLoadTime = 0;
			inFixedStep = false;
			frames = 0;
		}
	}
}
