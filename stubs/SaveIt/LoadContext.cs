// Stand-in for the SaveIt library (not the real library): loads JSON kept in PlayerPrefs back into an object.
using Newtonsoft.Json;
using UnityEngine;

namespace SaveIt {
	public class LoadContext {
		readonly string key;

		LoadContext(string key) { this.key = key; }

		public static LoadContext FromPlayerPrefs(string key) { return new LoadContext(key); }

		/// <summary>Fills the existing object from the saved JSON (lists and objects replaced); nothing when the key is missing.</summary>
		public void LoadToInstance(object obj) {
			if (!PlayerPrefs.HasKey(key)) return;
			try { JsonConvert.PopulateObject(PlayerPrefs.GetString(key), obj, UnityFields.settings); }
			catch (JsonException e) { Debug.LogError("SaveIt: cannot load " + key + ": " + e.Message); }
		}
	}
}
