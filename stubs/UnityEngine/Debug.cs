// Stand-in for the Unity engine (not the real engine): Debug logging into Host.log.
namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) { Host.AddLog("", message); }
		public static void LogWarning(object message) { Host.AddLog("Warning: ", message); }
		public static void LogError(object message) { Host.AddLog("Error: ", message); }
		public static void LogException(System.Exception exception) { Host.AddLog("Error: ", exception); }
	}
}
