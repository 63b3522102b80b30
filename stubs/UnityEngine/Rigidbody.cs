// Stand-in for the Unity engine (not the real engine): Rigidbody, which only marks its object (and the colliders below it) as a body for trigger events; no dynamics.
namespace UnityEngine {
	public class Rigidbody : Component {
	}
}
