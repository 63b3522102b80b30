using UnityEngine;

/// <summary>
/// Shows the current bio points, read again every frame.
/// </summary>
public class BioPointsUpdater : MonoBehaviour {

	UILabel label;
	
	void Awake () {
		label = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		label.text = "" + AppState.Instance.settings.GetBioPoints();
	}
}
