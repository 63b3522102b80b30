/*
 * Instantiates creatableObject at Start only when GameObject.Find finds nothing at path.
 */
using UnityEngine;

public class CreateFromPrefabIfNoPresent : MonoBehaviour {

	public string path;
	public GameObject creatableObject;

	// Use this for initialization
	void Start () {
		if (GameObject.Find(path) == null) {
			Instantiate(creatableObject);
		}
	}
}
