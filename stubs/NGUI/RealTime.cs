// Stand-in for the NGUI library (not the real one): RealTime, time not affected by Time.timeScale.
using UnityEngine;

public static class RealTime {
	public static float time { get { return Time.unscaledTime; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
