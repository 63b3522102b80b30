// Stand-in for the Vectrosity line library (not the real one): VectorLine as data, nothing is drawn.
using UnityEngine;

namespace Vectrosity {
	/// <summary>A 3D line: its points, colour and width, and a GameObject in the scene that places it.</summary>
	public class VectorLine {
		public Vector3[] points3;
		public Color color;
		public float lineWidth = 1f;
		public GameObject vectorObject;
		/// <summary>The points in world space as of the last Draw3D while active; null when hidden.</summary>
		public Vector3[] drawnPoints;
		bool m_Active = true;

		VectorLine(Color color, Vector3[] points) {
			this.color = color;
			points3 = points;
			vectorObject = new GameObject("Vector line");
		}

		/// <summary>Makes a line through the given points (the array is kept, not copied) and draws it.</summary>
		public static VectorLine SetLine3D(Color color, params Vector3[] points) {
			var line = new VectorLine(color, points);
			line.Draw3D();
			return line;
		}

		/// <summary>Shown or hidden; hiding deactivates the line's object.</summary>
		public bool active {
			get { return m_Active; }
			set {
				m_Active = value;
				if (vectorObject != null) vectorObject.SetActive(value);
				if (!value) drawnPoints = null;
			}
		}

		/// <summary>Fills points3 with a closed circle of the given segments around origin, in the plane across up.</summary>
		public void MakeCircle(Vector3 origin, Vector3 up, float radius, int segments) {
			if (points3 == null || points3.Length < segments + 1) {
				Debug.LogError("VectorLine.MakeCircle: the line needs at least " + (segments + 1) + " points");
				return;
			}
			up = up.normalized;
			Vector3 a = Vector3.Cross(up, Mathf.Abs(up.x) < 0.9f ? Vector3.right : Vector3.forward).normalized;
			Vector3 b = Vector3.Cross(a, up);
			for (int i = 0; i <= segments; i++) {
				float t = (i % segments) * 2f * Mathf.PI / segments;
				points3[i] = origin + (a * Mathf.Cos(t) + b * Mathf.Sin(t)) * radius;
			}
		}

		/// <summary>Takes the points through the line object's transform into drawnPoints.</summary>
		public void Draw3D() {
			if (!m_Active || vectorObject == null || points3 == null) { drawnPoints = null; return; }
			drawnPoints = new Vector3[points3.Length];
			for (int i = 0; i < points3.Length; i++) drawnPoints[i] = vectorObject.transform.TransformPoint(points3[i]);
		}

		/// <summary>Destroys the line's object and clears the reference.</summary>
		public static void Destroy(ref VectorLine line) {
			if (line == null) return;
			if (line.vectorObject != null) Object.Destroy(line.vectorObject);
			line.vectorObject = null;
			line = null;
		}
	}
}
