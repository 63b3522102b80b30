// Stand-in for the NGUI library (not the real one): UIFollowTarget.
using UnityEngine;

/// <summary>
/// Keeps its widget over a world object: each LateUpdate the target's screen point under
/// gameCamera (Camera.main when unset) becomes the widget's position, through uiCamera when one
/// is set, else as screen pixels (z 0). Off screen the widget stays put and isVisible is false.
/// </summary>
public class UIFollowTarget : MonoBehaviour {
	public Transform target;
	public Camera gameCamera;
	public Camera uiCamera;

	public bool isVisible { get; private set; }

	void Awake() { if (gameCamera == null) gameCamera = Camera.main; }

	void LateUpdate() {
		if (gameCamera == null) gameCamera = Camera.main;
		if (target == null || gameCamera == null) return;
		Vector3 p = gameCamera.WorldToScreenPoint(target.position);
		isVisible = (gameCamera.orthographic || p.z > 0f) && p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height;
		if (!isVisible) return;
		p.z = 0f;
		if (uiCamera == null) { transform.position = p; return; }
		transform.position = uiCamera.ScreenToWorldPoint(p);
		Vector3 l = transform.localPosition;
		transform.localPosition = new Vector3(l.x, l.y, 0f);
	}
}
