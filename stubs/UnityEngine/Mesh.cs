// Stand-in for the Unity engine (not the real engine): Mesh (vertices and triangles), MeshFilter and CombineInstance.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Mesh : Object {
		Vector3[] verts = new Vector3[0];
		int[] tris = new int[0];

		/// <summary>Reading gives a copy, as in Unity; assign it back after changing it.</summary>
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); } }

		/// <summary>Joins the meshes into this one (a single sub-mesh), moving each one's vertices by its matrix when useMatrices.</summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true) {
			var v = new List<Vector3>();
			var t = new List<int>();
			foreach (CombineInstance c in combine) {
				if (c.mesh == null) continue;
				int offset = v.Count;
				v.AddRange(useMatrices ? c.mesh.verts.Select(p => c.transform.MultiplyPoint3x4(p)) : c.mesh.verts);
				t.AddRange(c.mesh.tris.Select(i => i + offset));
			}
			verts = v.ToArray();
			tris = t.ToArray();
		}

		/// <summary>Nothing to reorder here.</summary>
		public void Optimize() { }
	}

	public struct CombineInstance {
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component {
		[SerializeField] Mesh shared;

		public Mesh sharedMesh { get { return shared; } set { shared = value; } }
	}
}
