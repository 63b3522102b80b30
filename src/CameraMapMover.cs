using UnityEngine;

/// <summary>
/// The map camera: it looks down on the level from its height.
/// </summary>
public class CameraMapMover : MonoBehaviour
{
	public void CenterOnTarget(Transform target)
	{
		transform.position = new Vector3(target.position.x, transform.position.y, target.position.z);
	}
}
