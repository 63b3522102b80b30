// Stand-in for the Unity engine (not the real engine): colliders (sphere, box, capsule) on simple world-space shapes.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>A collider; its world shape comes from the transform (position, rotation, lossyScale).</summary>
	public abstract class Collider : Component {
		internal static readonly List<Collider> all = new List<Collider>();

		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		public Collider() { all.Add(this); }

		/// <summary>The Rigidbody on this object or up its parent chain.</summary>
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
		public Rigidbody rigidbody { get { return attachedRigidbody; } }

		/// <summary>In the scene, enabled and active in the hierarchy.</summary>
		internal bool live { get { return this != null && enabled && gameObject.activeInHierarchy && gameObject.isInScene; } }

		internal abstract Physics.Shape shape { get; }

		internal static float MaxAbs(float a, float b) { return Mathf.Max(Mathf.Abs(a), Mathf.Abs(b)); }
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;

		internal override Physics.Shape shape {
			get {
				Vector3 s = transform.lossyScale, c = transform.TransformPoint(center);
				return new Physics.Shape { a = c, b = c, r = radius * MaxAbs(s.x, MaxAbs(s.y, s.z)) };
			}
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;

		internal override Physics.Shape shape {
			get {
				Vector3 s = transform.lossyScale;
				return new Physics.Shape { box = true, a = transform.TransformPoint(center), rot = transform.rotation,
					half = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f };
			}
		}
	}

	/// <summary>A sphere swept along a segment on the local axis `direction` (0 x, 1 y, 2 z).</summary>
	public class CapsuleCollider : Collider {
		public float radius = 0.5f, height = 2f;
		public int direction = 1;

		internal override Physics.Shape shape {
			get {
				Vector3 s = transform.lossyScale, axis = Vector3.zero;
				axis[direction] = 1f;
				float r = radius * MaxAbs(s[(direction + 1) % 3], s[(direction + 2) % 3]);
				float half = Mathf.Max(height * Mathf.Abs(s[direction]) * 0.5f - r, 0f);
				Vector3 c = transform.TransformPoint(center), d = transform.rotation * axis * half;
				return new Physics.Shape { a = c - d, b = c + d, r = r };
			}
		}
	}
}
