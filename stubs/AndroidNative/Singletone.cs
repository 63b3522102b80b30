// Stand-in for the Android Native plug-in's singleton base (not the real plug-in): one kept component per type.
using UnityEngine;

/// <summary>The first access finds the component in the scene or creates a GameObject holding it, kept across level loads.</summary>
public class Singletone<T> : EventDispatcher where T : MonoBehaviour {
	static T made;

	public static T instance {
		get {
			if (made == null) {
				made = Object.FindObjectOfType<T>();
				if (made == null) made = new GameObject(typeof(T).Name).AddComponent<T>();
				Object.DontDestroyOnLoad(made.gameObject);
			}
			return made;
		}
	}

	/// <summary>The live instance without creating one (null when there is none).</summary>
	protected static T existing { get { return made == null ? null : made; } }
}
