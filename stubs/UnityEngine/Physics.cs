// Stand-in for the Unity engine (not the real engine): Physics queries (Raycast, OverlapSphere) and trigger events on simple shapes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Physics {
		public const int IgnoreRaycastLayer = 1 << 2, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = ~0;

		/// <summary>A world-space shape: a box (center a, rotation, half extents) or a sphere of radius r swept from a to b.</summary>
		internal struct Shape {
			public bool box;
			public Vector3 a, b, half;
			public float r;
			public Quaternion rot;
		}

		static List<Collider[]> pairs = new List<Collider[]>();
		static HashSet<long> pairKeys = new HashSet<long>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		/// <summary>The nearest hit among active colliders (triggers too) on the mask's layers; a ray starting inside a collider does not hit it.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			if (d.sqrMagnitude == 0f) return false;
			float best = maxDistance;
			foreach (Collider c in Live()) {
				float t; Vector3 n;
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || !Cast(c.shape, origin, d, out t, out n) || t > best) continue;
				best = t;
				hitInfo = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
			}
			return hitInfo.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) {
			Shape s = new Shape { a = position, b = position, r = radius };
			return Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Overlap(s, c.shape)).ToArray();
		}

		static List<Collider> Live() {
			Collider.all.RemoveAll(c => c == null);
			return Collider.all.Where(c => c.live).ToList();
		}

		/// <summary>Called by the frame loop after each fixed step: finds the overlapping pairs where one side is a trigger and
		/// one side has a Rigidbody (not the same one), and sends OnTriggerExit / OnTriggerEnter against the previous step.
		/// A pair whose collider was disabled, deactivated or destroyed is dropped without an exit, as in Unity.</summary>
		internal static void Simulate() {
			List<Collider> live = Live();
			int n = live.Count;
			var sh = new Shape[n]; var mn = new Vector3[n]; var mx = new Vector3[n]; var rb = new Rigidbody[n];
			for (int i = 0; i < n; i++) { sh[i] = live[i].shape; Aabb(sh[i], out mn[i], out mx[i]); rb[i] = live[i].attachedRigidbody; }
			int[] order = Enumerable.Range(0, n).OrderBy(i => mn[i].x).ToArray();
			var now = new List<Collider[]>();
			var nowKeys = new HashSet<long>();
			for (int p = 0; p < n; p++) {
				for (int q = p + 1; q < n && mn[order[q]].x <= mx[order[p]].x; q++) {
					int i = order[p], j = order[q];
					if (!live[i].isTrigger && !live[j].isTrigger || rb[i] == null && rb[j] == null || rb[i] == rb[j]) continue;
					if (mn[i].y > mx[j].y || mn[j].y > mx[i].y || mn[i].z > mx[j].z || mn[j].z > mx[i].z || !Overlap(sh[i], sh[j])) continue;
					Collider a = live[i], b = live[j];
					if (a.GetInstanceID() > b.GetInstanceID()) { a = live[j]; b = live[i]; }
					now.Add(new[] { a, b });
					nowKeys.Add(Key(a, b));
				}
			}
			var alive = new HashSet<Collider>(live);
			foreach (Collider[] pr in pairs)
				if (!nowKeys.Contains(Key(pr[0], pr[1])) && alive.Contains(pr[0]) && alive.Contains(pr[1])) Notify(pr, "OnTriggerExit");
			foreach (Collider[] pr in now)
				if (!pairKeys.Contains(Key(pr[0], pr[1]))) Notify(pr, "OnTriggerEnter");
			pairs = now;
			pairKeys = nowKeys;
		}

		static long Key(Collider a, Collider b) { return ((long)a.GetInstanceID() << 32) ^ (uint)b.GetInstanceID(); }

		/// <summary>Each side's object gets the message with the other collider, and so does its Rigidbody's object when that is another one.</summary>
		static void Notify(Collider[] pr, string message) {
			for (int k = 0; k < 2; k++) {
				Collider self = pr[k], other = pr[1 - k];
				if (self == null) continue;
				GameObject go = self.gameObject;
				Rigidbody body = self.attachedRigidbody;
				go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
				if (body != null && body.gameObject != go) body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			}
		}

		// ---- shape geometry ----

		static Vector3 Axis(Shape s, int i) { Vector3 v = Vector3.zero; v[i] = 1f; return s.rot * v; }

		internal static void Aabb(Shape s, out Vector3 min, out Vector3 max) {
			Vector3 e = Vector3.one * s.r;
			if (s.box) {
				for (int i = 0; i < 3; i++) {
					Vector3 ax = Axis(s, i);
					e += new Vector3(Mathf.Abs(ax.x), Mathf.Abs(ax.y), Mathf.Abs(ax.z)) * s.half[i];
				}
				min = s.a - e; max = s.a + e;
			} else {
				min = Vector3.Min(s.a, s.b) - e; max = Vector3.Max(s.a, s.b) + e;
			}
		}

		static Vector3 Closest(Shape s, Vector3 p) {
			if (s.box) {
				Vector3 l = Quaternion.Inverse(s.rot) * (p - s.a);
				for (int i = 0; i < 3; i++) l[i] = Mathf.Clamp(l[i], -s.half[i], s.half[i]);
				return s.a + s.rot * l;
			}
			Vector3 ab = s.b - s.a;
			float len2 = ab.sqrMagnitude;
			return len2 > 0f ? s.a + ab * Mathf.Clamp01(Vector3.Dot(p - s.a, ab) / len2) : s.a;
		}

		/// <summary>Distance from a point to the shape's surface (0 or less inside).</summary>
		static float Dist(Shape s, Vector3 p) { return (Closest(s, p) - p).magnitude - s.r; }

		internal static bool Overlap(Shape x, Shape y) {
			if (x.box && y.box) return BoxBox(x, y);
			if (x.box) { Shape t = x; x = y; y = t; }
			// The distance from a point moving along x's segment to the convex shape y is convex: ternary search.
			float lo = 0f, hi = (x.b - x.a).sqrMagnitude > 0f ? 1f : 0f;
			while (hi - lo > 1e-5f) {
				float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
				if (Dist(y, Vector3.LerpUnclamped(x.a, x.b, m1)) < Dist(y, Vector3.LerpUnclamped(x.a, x.b, m2))) hi = m2; else lo = m1;
			}
			return Dist(y, Vector3.LerpUnclamped(x.a, x.b, (lo + hi) / 2f)) <= x.r;
		}

		/// <summary>Separating axis test of two oriented boxes.</summary>
		static bool BoxBox(Shape p, Shape q) {
			var ax = new List<Vector3>();
			for (int i = 0; i < 3; i++) { ax.Add(Axis(p, i)); ax.Add(Axis(q, i)); }
			for (int i = 0; i < 6; i += 2)
				for (int j = 1; j < 6; j += 2) { Vector3 c = Vector3.Cross(ax[i], ax[j]); if (c.sqrMagnitude > 1e-8f) ax.Add(c); }
			foreach (Vector3 n in ax)
				if (Mathf.Abs(Vector3.Dot(q.a - p.a, n)) > Radius(p, n) + Radius(q, n)) return false;
			return true;
		}

		static float Radius(Shape s, Vector3 n) {
			float r = 0f;
			for (int i = 0; i < 3; i++) r += s.half[i] * Mathf.Abs(Vector3.Dot(Axis(s, i), n));
			return r;
		}

		/// <summary>Where the ray (unit direction d) enters the shape, at t >= 0 with the surface normal; no hit from inside.</summary>
		static bool Cast(Shape s, Vector3 o, Vector3 d, out float t, out Vector3 n) {
			t = Mathf.Infinity; n = Vector3.zero;
			if (Dist(s, o) < 0f) return false;
			if (s.box) {
				Quaternion inv = Quaternion.Inverse(s.rot);
				Vector3 lo = inv * (o - s.a), ld = inv * d;
				float tin = Mathf.NegativeInfinity, tout = Mathf.Infinity;
				for (int i = 0; i < 3; i++) {
					if (Mathf.Abs(ld[i]) < 1e-9f) { if (Mathf.Abs(lo[i]) > s.half[i]) return false; continue; }
					float t1 = (-s.half[i] - lo[i]) / ld[i], t2 = (s.half[i] - lo[i]) / ld[i];
					if (Mathf.Min(t1, t2) > tin) { tin = Mathf.Min(t1, t2); n = Axis(s, i) * (ld[i] > 0f ? -1f : 1f); }
					tout = Mathf.Min(tout, Mathf.Max(t1, t2));
				}
				if (tin > tout || tin < 0f) return false;
				t = tin;
				return true;
			}
			SphereEntry(s.a, s.r, o, d, ref t, ref n);
			SphereEntry(s.b, s.r, o, d, ref t, ref n);
			Vector3 ab = s.b - s.a;
			float len = ab.magnitude;
			if (len > 0f) {
				Vector3 u = ab / len, m = o - s.a, mp = m - u * Vector3.Dot(m, u), dp = d - u * Vector3.Dot(d, u);
				float A = dp.sqrMagnitude, B = Vector3.Dot(mp, dp), C = mp.sqrMagnitude - s.r * s.r, disc = B * B - A * C;
				if (A > 1e-12f && disc >= 0f) {
					float tc = (-B - Mathf.Sqrt(disc)) / A, h = Vector3.Dot(m + d * tc, u);
					if (tc >= 0f && tc < t && h >= 0f && h <= len) { t = tc; n = (mp + dp * tc).normalized; }
				}
			}
			return t < Mathf.Infinity;
		}

		static void SphereEntry(Vector3 c, float r, Vector3 o, Vector3 d, ref float t, ref Vector3 n) {
			Vector3 m = o - c;
			float b = Vector3.Dot(m, d), disc = b * b - (m.sqrMagnitude - r * r);
			if (disc < 0f) return;
			float te = -b - Mathf.Sqrt(disc);
			if (te >= 0f && te < t) { t = te; n = (m + d * te).normalized; }
		}
	}
}
