// Stand-in for the Unity engine (not the real engine): SendMessageOptions.
namespace UnityEngine {
	public enum SendMessageOptions {
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
