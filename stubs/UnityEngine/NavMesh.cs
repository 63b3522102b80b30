// Stand-in for the Unity engine (not the real engine): the navigation mesh as flat ground with rectangular areas placed by the host.
using System.Collections.Generic;

namespace UnityEngine {
	public struct NavMeshHit {
		public Vector3 position, normal;
		public float distance;
		/// <summary>The area bit (1 << area id) at the position.</summary>
		public int mask;
		public bool hit;
	}

	/// <summary>Ground everywhere is area 0 at height 0; the host places rectangles of other areas (3 Road, 4 Building)
	/// at their own height, a later one overriding an earlier one where they overlap.</summary>
	public static class NavMesh {
		struct Area { public float x0, x1, z0, z1, y; public int id; }
		static readonly List<Area> areas = new List<Area>();
		internal static readonly List<NavMeshAgent> agents = new List<NavMeshAgent>();

		/// <summary>Host call: an area over the rectangle of `size` (x, z) around `center`, at height center.y.</summary>
		public static void AddArea(Vector3 center, Vector3 size, int areaId) {
			float hx = Mathf.Abs(size.x) / 2f, hz = Mathf.Abs(size.z) / 2f;
			areas.Add(new Area { x0 = center.x - hx, x1 = center.x + hx, z0 = center.z - hz, z1 = center.z + hz, y = center.y, id = areaId });
		}

		/// <summary>Host call: back to plain ground.</summary>
		public static void ClearAreas() { areas.Clear(); }

		/// <summary>The area id at (x, z), with the surface height there.</summary>
		internal static int AreaAt(float x, float z, out float y) {
			for (int i = areas.Count - 1; i >= 0; i--) {
				Area a = areas[i];
				if (x >= a.x0 && x <= a.x1 && z >= a.z0 && z <= a.z1) { y = a.y; return a.id; }
			}
			y = 0f;
			return 0;
		}

		internal static NavMeshHit Sample(Vector3 p, float distance, bool hit) {
			float y;
			int id = AreaAt(p.x, p.z, out y);
			return new NavMeshHit { position = new Vector3(p.x, y, p.z), normal = Vector3.up, distance = distance, mask = 1 << id, hit = hit };
		}

		/// <summary>The nearest point within maxDistance whose area is in areaMask. The plane is cut into cells along every
		/// area edge near the source; each cell has one area, and its point nearest the source is a candidate.</summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) {
			float inf = Mathf.Infinity;
			hit = new NavMeshHit { position = new Vector3(inf, inf, inf), distance = inf };
			float d = Mathf.Min(maxDistance, 1e5f);
			if (!(d >= 0f)) return false;
			List<float> xs = Cuts(sourcePosition.x, d, true), zs = Cuts(sourcePosition.z, d, false);
			for (int i = 0; i + 1 < xs.Count; i++) {
				for (int j = 0; j + 1 < zs.Count; j++) {
					float y, ex = Mathf.Min(1e-3f, (xs[i + 1] - xs[i]) / 2f), ez = Mathf.Min(1e-3f, (zs[j + 1] - zs[j]) / 2f);
					int id = AreaAt((xs[i] + xs[i + 1]) / 2f, (zs[j] + zs[j + 1]) / 2f, out y);
					if ((areaMask & (1 << id)) == 0) continue;
					Vector3 p = new Vector3(Mathf.Clamp(sourcePosition.x, xs[i] + ex, xs[i + 1] - ex), y, Mathf.Clamp(sourcePosition.z, zs[j] + ez, zs[j + 1] - ez));
					float dist = (p - sourcePosition).magnitude;
					if (dist <= maxDistance && dist < hit.distance) hit = new NavMeshHit { position = p, normal = Vector3.up, distance = dist, mask = 1 << id, hit = true };
				}
			}
			return hit.hit;
		}

		static List<float> Cuts(float s, float d, bool alongX) {
			var cuts = new List<float> { s - d, s + d };
			foreach (Area a in areas)
				foreach (float c in alongX ? new[] { a.x0, a.x1 } : new[] { a.z0, a.z1 })
					if (c > s - d && c < s + d) cuts.Add(c);
			cuts.Sort();
			return cuts;
		}

		/// <summary>Edges of the areas crossed by the flat segment from `from` along unit `dir`, between 0 and length.</summary>
		internal static List<float> Crossings(Vector3 from, Vector3 dir, float length) {
			var ts = new List<float> { 0f, length };
			foreach (Area a in areas) {
				foreach (float c in new[] { a.x0, a.x1 }) if (dir.x != 0f) ts.Add((c - from.x) / dir.x);
				foreach (float c in new[] { a.z0, a.z1 }) if (dir.z != 0f) ts.Add((c - from.z) / dir.z);
			}
			ts.RemoveAll(t => t < 0f || t > length);
			ts.Sort();
			return ts;
		}

		/// <summary>Called by the frame loop once per frame after Update: moves the agents.</summary>
		internal static void Tick(float deltaTime) {
			agents.RemoveAll(a => a == null);
			foreach (NavMeshAgent a in agents.ToArray())
				if (a.isOnNavMesh) a.Move(deltaTime);
		}
	}
}
