// Stand-in for the Unity engine (not the real engine): Material, a named color (no shader).
namespace UnityEngine {
	public class Material : Object {
		public Color color = Color.white;

		public Material(string name) { this.name = name; }

		public Material(Material source) {
			name = source.name;
			color = source.color;
		}
	}
}
