// Stand-in for the Unity engine (not the real engine): ParticleSystem and its duration (no particles).
namespace UnityEngine {
	public class ParticleSystem : Component {
		/// <summary>Seconds of one cycle.</summary>
		public float duration = 5f;
		public bool loop = true;
	}
}
