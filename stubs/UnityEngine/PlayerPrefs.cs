// Stand-in for the Unity engine (not the real engine): PlayerPrefs, kept in a JSON file at Host.playerPrefsPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		sealed class Data {
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}
		static Data data;

		static Data D {
			get {
				if (data == null) {
					string path = Host.playerPrefsPath;
					data = File.Exists(path) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(path)) ?? new Data() : new Data();
				}
				return data;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return D.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return D.strings.TryGetValue(key, out v) ? v : defaultValue; }

		public static void SetInt(string key, int value) { Remove(key); D.ints[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); D.strings[key] = value ?? ""; Save(); }

		public static bool HasKey(string key) { return D.ints.ContainsKey(key) || D.floats.ContainsKey(key) || D.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); Save(); }

		/// <summary>Writes the file (every change is written at once as well).</summary>
		public static void Save() { File.WriteAllText(Host.playerPrefsPath, JsonSerializer.Serialize(D)); }

		static void Remove(string key) { D.ints.Remove(key); D.floats.Remove(key); D.strings.Remove(key); }

		/// <summary>Forgets what was read; with clear, also deletes the file.</summary>
		internal static void Reset(bool clear) {
			data = null;
			if (clear && File.Exists(Host.playerPrefsPath)) File.Delete(Host.playerPrefsPath);
		}
	}
}
