// Stand-in for the SaveIt library (not the real library): saves an object as JSON (Newtonsoft.Json) into PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace SaveIt {
	public class SaveContext {
		readonly string key;
		string json;

		SaveContext(string key) { this.key = key; }

		public static SaveContext ToPlayerPrefs(string key) { return new SaveContext(key); }

		/// <summary>Takes a JSON snapshot of the object; Flush writes it.</summary>
		public void Save(object obj) { json = JsonConvert.SerializeObject(obj, UnityFields.settings); }

		public void Flush() {
			if (json == null) return;
			PlayerPrefs.SetString(key, json);
			PlayerPrefs.Save();
		}
	}

	/// <summary>Serializes what Unity would: public and [SerializeField] instance fields, no properties (so Vector3 is x,y,z only).</summary>
	class UnityFields : DefaultContractResolver {
		internal static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
			ContractResolver = new UnityFields(), ObjectCreationHandling = ObjectCreationHandling.Replace
		};

		protected override List<MemberInfo> GetSerializableMembers(Type type) {
			var members = new List<MemberInfo>();
			for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false))
						members.Add(f);
			return members;
		}

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization) {
			var p = base.CreateProperty(member, memberSerialization);
			p.Readable = p.Writable = true;
			return p;
		}
	}
}
