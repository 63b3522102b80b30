// Stand-in for the Unity engine (not the real engine): GameObject, its components, active state and lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		/// <summary>Every game object not yet destroyed (scene and prefab), in creation order.</summary>
		internal static readonly List<GameObject> all = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		readonly Transform transformValue;
		internal bool activeSelfValue = true;
		/// <summary>Root of a prefab (Host.MarkPrefab): outside the scene.</summary>
		internal bool isPrefab;
		internal bool keepOnLoad;
		/// <summary>Made during a level load or a copy: no life-cycle calls until woken.</summary>
		internal bool asleep;
		/// <summary>What the life cycle last saw: awake, active and in the scene.</summary>
		internal bool live;
		/// <summary>Being destroyed: its OnDisable/OnDestroy calls are running.</summary>
		internal bool dying;
		string tagValue = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Host.loading) { }
		internal GameObject(string name, bool asleep) {
			this.name = name;
			this.asleep = asleep;
			transformValue = new Transform();
			Attach(transformValue);
			all.Add(this);
			live = ComputeLive();
		}

		public Transform transform { get { return transformValue; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// A plain field that keeps any int, whereas Unity's layer setter accepts only layers 0 to
		/// 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is accepted, null becomes Untagged, and CompareTag only compares text; Unity
		/// rejects a tag that is not in the project's tag list.
		/// </summary>
		public string tag { get { return tagValue; } set { tagValue = value ?? "Untagged"; } }
		public bool CompareTag(string tag) { return tagValue == tag; }

		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy {
			get {
				for (Transform t = transformValue; t != null; t = t.parent)
					if (!t.gameObject.activeSelfValue) return false;
				return true;
			}
		}
		public void SetActive(bool value) {
			// On a destroyed object this call silently does nothing, whereas in Unity using a
			// destroyed GameObject throws MissingReferenceException.
			if (activeSelfValue == value || destroyed) return;
			activeSelfValue = value;
			Refresh(this);
		}

		/// <summary>Not destroyed and not under a prefab root.</summary>
		internal bool isInScene { get { return !destroyed && !transformValue.root.gameObject.isPrefab; } }
		internal bool ComputeLive() { return !asleep && !dying && !destroyed && activeInHierarchy && isInScene; }

		/// <summary>Runs Awake/OnEnable/OnDisable for every object of the subtree whose live state changed.</summary>
		internal static void Refresh(GameObject root) {
			List<GameObject> list = new List<GameObject>();
			root.transform.Collect(list);
			foreach (GameObject go in list) {
				if (go.destroyed) continue;
				bool now = go.ComputeLive();
				if (now == go.live) continue;
				go.live = now;
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour mb && !mb.destroyed) {
						if (!now) Host.StopCoroutines(mb, null);
						mb.Refresh();
					}
				}
			}
		}

		internal void Attach(Component c) {
			c.owner = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			// Throws InvalidOperationException, where Unity throws MissingReferenceException.
			if (destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour mb) mb.Refresh();
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponentInChildren<T>(bool includeInactive) {
			T[] r = transformValue.Gather<T>(true, includeInactive);
			return r.Length > 0 ? r[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return transformValue.Gather<T>(true, false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return transformValue.Gather<T>(true, includeInactive); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			Messages.Send(new[] { this }, methodName, value, options);
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) {
			List<GameObject> list = new List<GameObject>();
			transformValue.Collect(list);
			Messages.Send(list.ToArray(), methodName, parameter, options);
		}

		/// <summary>"/Root/Child" from the scene roots, "A/B" below any object named A, or any object by name; active objects only.</summary>
		public static GameObject Find(string name) {
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			string rest = string.Join("/", parts, 1, parts.Length - 1);
			foreach (GameObject go in all) {
				if (go.name != parts[0] || !go.isInScene || (rooted && go.transform.parent != null)) continue;
				Transform t = rest.Length == 0 ? go.transform : go.transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy && t.gameObject.isInScene) return t.gameObject;
			}
			return null;
		}
	}
}
