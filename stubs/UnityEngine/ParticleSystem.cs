// Stand-in for the Unity engine (not the real engine): ParticleSystem, its duration and play state (no particles).
namespace UnityEngine {
	public class ParticleSystem : Component {
		/// <summary>Seconds of one cycle.</summary>
		public float duration = 5f;
		public bool loop = true;
		float started = -1f;

		/// <summary>Between Play and Stop, and for a non-looping system until its duration has passed.</summary>
		public bool isPlaying { get { return started >= 0f && (loop || Time.time - started < duration); } }

		public void Play() { started = Time.time; }
		public void Stop() { started = -1f; }
	}
}
