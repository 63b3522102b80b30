// Stand-in for the Unity engine (not the real engine): Screen size in pixels, settable by the host.
namespace UnityEngine {
	public static class Screen {
		public static int width = 1280, height = 720;
	}
}
