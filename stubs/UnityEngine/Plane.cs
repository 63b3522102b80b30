// Stand-in for the Unity engine (not the real engine): Plane (points p with Dot(normal, p) + distance == 0).
namespace UnityEngine {
	public struct Plane {
		public Vector3 normal;
		public float distance;

		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
		public Plane(Vector3 inNormal, float d) { normal = inNormal.normalized; distance = d; }

		/// <summary>Signed distance, positive on the side the normal points to.</summary>
		public float GetDistanceToPoint(Vector3 p) { return Vector3.Dot(normal, p) + distance; }
		public bool GetSide(Vector3 p) { return GetDistanceToPoint(p) > 0f; }
		public Vector3 ClosestPointOnPlane(Vector3 p) { return p - normal * GetDistanceToPoint(p); }

		/// <summary>Distance along the ray to the plane; false when parallel or the plane is behind the origin.</summary>
		public bool Raycast(Ray ray, out float enter) {
			float along = Vector3.Dot(ray.direction, normal);
			float from = -Vector3.Dot(ray.origin, normal) - distance;
			if (Mathf.Approximately(along, 0f)) { enter = 0f; return false; }
			enter = from / along;
			return enter > 0f;
		}
	}
}
