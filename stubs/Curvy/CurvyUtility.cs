// Stand-in for the Curvy spline library (not the real library): its time helper for play mode and the editor.
using UnityEngine;

namespace FluffyUnderware.Curvy.Utils {
	public static class CurvyUtility {
		static float lastEditorTime = -1, editorDelta;

		/// <summary>The frame's delta time: Time.deltaTime when playing, the real time between editor updates in the editor.</summary>
		public static float DeltaTime { get { return Application.isEditor ? editorDelta : Time.deltaTime; } }

		/// <summary>Called on each editor update: measures the real time since the previous one.</summary>
		public static void SetEditorTiming() {
			float now = Time.realtimeSinceStartup;
			editorDelta = lastEditorTime < 0 ? 0 : now - lastEditorTime;
			lastEditorTime = now;
		}
	}
}
