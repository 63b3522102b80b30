// Stand-in for the NGUI library (not the real one): UIGrid.
using UnityEngine;

/// <summary>Lays its active children out in rows of maxPerLine cells (0: one row), left to right, top to bottom.</summary>
public class UIGrid : MonoBehaviour {
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;

	void Start() { Reposition(); }

	public void Reposition() {
		int i = 0;
		foreach (Transform t in transform) {
			if (t == null || !t.gameObject.activeSelf) continue;
			int col = maxPerLine > 0 ? i % maxPerLine : i, row = maxPerLine > 0 ? i / maxPerLine : 0;
			t.localPosition = new Vector3(col * cellWidth, -row * cellHeight, t.localPosition.z);
			i++;
		}
	}
}
