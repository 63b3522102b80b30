// Stand-in for the Unity engine (not the real engine): AudioClip, a named sound of some length (no samples).
namespace UnityEngine {
	public class AudioClip : Object {
		/// <summary>Seconds.</summary>
		public float length { get; private set; }

		/// <summary>Host call: a clip with a name and length.</summary>
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}
}
