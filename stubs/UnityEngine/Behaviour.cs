// Stand-in for the Unity engine (not the real engine): Behaviour, a component that can be enabled and disabled.
namespace UnityEngine {
	public class Behaviour : Component {
		internal bool enabledValue = true;

		/// <summary>For a MonoBehaviour, turning it on or off calls OnEnable or OnDisable when its object is live.</summary>
		public bool enabled {
			get { return enabledValue; }
			set {
				if (enabledValue == value) return;
				enabledValue = value;
				if (this is MonoBehaviour mb && !destroyed) mb.Refresh();
			}
		}
	}
}
