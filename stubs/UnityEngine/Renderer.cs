// Stand-in for the Unity engine (not the real engine): Renderer and MeshRenderer, holding the material (no drawing).
namespace UnityEngine {
	public class Renderer : Component {
		[SerializeField] Material shared;
		Material instance;

		public Material sharedMaterial { get { return shared; } set { shared = value; } }

		/// <summary>On first read, the shared material is replaced by this renderer's own copy, as in Unity; setting assigns as is.</summary>
		public Material material {
			get {
				if (shared != null && shared != instance) {
					instance = new Material(shared);
					instance.name = shared.name + " (Instance)";
					shared = instance;
				}
				return shared;
			}
			set { shared = value; }
		}
	}

	public class MeshRenderer : Renderer {
	}
}
