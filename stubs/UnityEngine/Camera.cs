// Stand-in for the Unity engine (not the real engine): Camera, mapping between screen pixels and the world from its transform.
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		static readonly List<Camera> all = new List<Camera>();

		public bool orthographic;
		/// <summary>Half the view height in world units (orthographic).</summary>
		public float orthographicSize = 5f;
		/// <summary>Vertical view angle in degrees (perspective).</summary>
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;

		public Camera() { all.Add(this); }

		/// <summary>The first enabled camera, active in the scene, tagged "MainCamera".</summary>
		public static Camera main {
			get {
				all.RemoveAll(c => c == null);
				return all.Find(c => c.enabled && c.gameObject.activeInHierarchy && c.gameObject.isInScene && c.CompareTag("MainCamera"));
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Half the view size at depth z in world units.</summary>
		Vector2 HalfView(float z) {
			float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			return new Vector2(h * aspect, h);
		}

		/// <summary>The world point at the pixel (x, y) and depth z in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector2 half = HalfView(position.z);
			Transform t = transform;
			return t.position + t.right * ((position.x / Screen.width * 2f - 1f) * half.x)
				+ t.up * ((position.y / Screen.height * 2f - 1f) * half.y) + t.forward * position.z;
		}

		/// <summary>Pixel x, y of the world point, and z its depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfView(l.z);
			return new Vector3((l.x / half.x + 1f) / 2f * Screen.width, (l.y / half.y + 1f) / 2f * Screen.height, l.z);
		}

		/// <summary>The ray from the near plane through the pixel.</summary>
		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(near, orthographic ? transform.forward : near - transform.position);
		}
	}
}
