// Stand-in for the Curvy spline library (not the real library): CurvySpline, a curve through control points with a length table.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A spline through its control points (kept in the spline's local space). TF runs 0..1 over the whole
/// spline, each segment taking an equal share; the cache holds Granularity samples per segment, for the
/// length, the distance-to-TF table and the fast interpolation along them.
/// </summary>
public class CurvySpline : MonoBehaviour {
	public CurvyInterpolation Interpolation = CurvyInterpolation.CatmulRom;
	public int Granularity = 20;
	[SerializeField] List<Vector3> points = new List<Vector3>();

	readonly List<Vector3> samples = new List<Vector3>();
	readonly List<float> distances = new List<float>();
	bool dirty = true;

	public static CurvySpline Create() { return new GameObject("Curvy Spline").AddComponent<CurvySpline>(); }

	/// <summary>Adds control points at these world positions.</summary>
	public void Add(params Vector3[] positions) {
		foreach (var p in positions) points.Add(transform.InverseTransformPoint(p));
		dirty = true;
	}

	public void RefreshImmediately() { dirty = true; Refresh(); }

	void Refresh() {
		if (!dirty) return;
		dirty = false;
		samples.Clear(); distances.Clear();
		if (points.Count < 2) return;
		int steps = Steps;
		for (int k = 0; k <= steps; k++) {
			var p = Exact((float)k / steps);
			distances.Add(k == 0 ? 0 : distances[k - 1] + Vector3.Distance(samples[k - 1], p));
			samples.Add(p);
		}
	}

	int Segments { get { return Mathf.Max(points.Count - 1, 0); } }
	int Steps { get { return Segments * Mathf.Max(Granularity, 1); } }

	/// <summary>The TF at that distance along the spline (clamped to its ends).</summary>
	public float DistanceToTF(float distance) {
		Refresh();
		int n = distances.Count;
		if (n < 2 || distance <= 0) return 0;
		if (distance >= distances[n - 1]) return 1;
		int lo = 0, hi = n - 1;
		while (hi - lo > 1) { int mid = (lo + hi) / 2; if (distances[mid] <= distance) lo = mid; else hi = mid; }
		float span = distances[hi] - distances[lo];
		return (lo + (span > 0 ? (distance - distances[lo]) / span : 0)) / (n - 1);
	}

	/// <summary>The world position at TF, along the cached samples.</summary>
	public Vector3 InterpolateFast(float tf) {
		Refresh();
		int n = samples.Count;
		if (n == 0) return points.Count == 1 ? transform.TransformPoint(points[0]) : transform.position;
		float f = Mathf.Clamp01(tf) * (n - 1);
		int k = Mathf.Min((int)f, n - 2);
		return transform.TransformPoint(Vector3.Lerp(samples[k], samples[k + 1], f - k));
	}

	/// <summary>The world rotation looking along the curve's tangent at TF, up being world up.</summary>
	public Quaternion GetOrientationFast(float tf) {
		var tangent = transform.TransformDirection(Tangent(tf));
		return tangent.sqrMagnitude < 1e-10f ? transform.rotation : Quaternion.LookRotation(tangent, Vector3.up);
	}

	/// <summary>The local point at TF on the true curve.</summary>
	Vector3 Exact(float tf) {
		int i; float t; Vector3 p0, p1, p2, p3;
		Segment(tf, out i, out t, out p0, out p1, out p2, out p3);
		if (Interpolation == CurvyInterpolation.Linear) return Vector3.Lerp(p1, p2, t);
		return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t) + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t));
	}

	/// <summary>The local derivative of the curve at TF.</summary>
	Vector3 Tangent(float tf) {
		int i; float t; Vector3 p0, p1, p2, p3;
		if (points.Count < 2) return Vector3.zero;
		Segment(tf, out i, out t, out p0, out p1, out p2, out p3);
		if (Interpolation == CurvyInterpolation.Linear) return p2 - p1;
		return 0.5f * ((p2 - p0) + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (2f * t) + (3f * p1 - p0 - 3f * p2 + p3) * (3f * t * t));
	}

	/// <summary>The segment holding TF, its local parameter and its four Catmull-Rom points (end points doubled).</summary>
	void Segment(float tf, out int i, out float t, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3) {
		int segs = Segments, last = points.Count - 1;
		float f = Mathf.Clamp01(tf) * segs;
		i = Mathf.Min((int)f, Mathf.Max(segs - 1, 0));
		t = f - i;
		p1 = points[i]; p2 = points[Mathf.Min(i + 1, last)];
		p0 = points[Mathf.Max(i - 1, 0)]; p3 = points[Mathf.Min(i + 2, last)];
	}
}
