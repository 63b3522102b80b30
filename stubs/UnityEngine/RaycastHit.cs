// Stand-in for the Unity engine (not the real engine): RaycastHit, the result of Physics.Raycast.
namespace UnityEngine {
	public struct RaycastHit {
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}
}
