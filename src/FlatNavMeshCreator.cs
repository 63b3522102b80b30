/*
 * Editor context-menu tool that merges the meshes of direct children tagged searchedTag into one
 * mesh on a new root object named childName. It then drops each vertex onto whatever the
 * castingDestination layers hit below it. RemoveFlatMeshes finds that root object by the same name
 * and destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlatNavMeshCreator : MonoBehaviour {

	public string searchedTag;
	public LayerMask castingDestination;
	public string childName = "FlatMesh";

	[ContextMenu("MakeFlatMeshes")]
	public void FlatAllMeshes() {
		var parent = new GameObject();
		var childFilter = parent.AddComponent<MeshFilter>();
		parent.AddComponent<MeshRenderer>();
		var combineArray = new List<CombineInstance>();

		for (int i = 0; i < transform.childCount; i++) {
			var childObj = transform.GetChild(i);

			if (childObj.tag != searchedTag) {continue;}

			var combine = new CombineInstance();
			combine.mesh = childObj.gameObject.GetComponent<MeshFilter>().sharedMesh;
			// World matrices put the combined vertices in world space, which fits the new object
			// left at the origin.
			combine.transform = childObj.gameObject.GetComponent<MeshFilter>().transform.localToWorldMatrix;
			combineArray.Add(combine);
		}

		Mesh m = new Mesh();
		m.name = "GeneratedMesh";
		m.CombineMeshes(combineArray.ToArray(), true, true);
		var vertices = m.vertices;
		for (int i = 0; i < vertices.Length; i++) {
			RaycastHit hitInfo; 
			// Each ray starts 1000 above its vertex; when nothing is hit, the vertex is put at
			// height 0.
			if (Physics.Raycast(vertices[i] + Vector3.up*1000.0f, Vector3.down, out hitInfo, float.PositiveInfinity, castingDestination)) {
				vertices[i].y = hitInfo.point.y;
				Debug.Log("Hit succeds: "  + hitInfo.point + " and vertex" + vertices[i]);
			} else {
				vertices[i].y = 0.0f;
			}
		}
		m.vertices = vertices;
		m.Optimize();

		childFilter.sharedMesh = m;

		parent.transform.name = childName;


	}

	[ContextMenu("RemoveFlatMeshes")]
	public void RemoveFlatMeshes() {
		DestroyImmediate(GameObject.Find("/"+ childName));
	}
}
