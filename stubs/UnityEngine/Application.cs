// Stand-in for the Unity engine (not the real engine): Application (level loading by name, quit).
namespace UnityEngine {
	public static class Application {
		internal static string pendingLevel;
		internal static string levelName = "";

		/// <summary>At the end of the frame: the scene objects go (except DontDestroyOnLoad ones), the level's builder runs, the new objects wake.</summary>
		public static void LoadLevel(string name) { pendingLevel = name; }
		public static string loadedLevelName { get { return levelName; } }
		public static void Quit() { Host.quitRequested = true; }
		public static bool isEditor { get { return false; } }
	}
}
