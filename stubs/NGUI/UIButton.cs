// Stand-in for the NGUI library (not the real one): UIButton.
using UnityEngine;

/// <summary>A clickable widget; a disabled one takes no click (see UICamera.Click).</summary>
public class UIButton : MonoBehaviour {
	[SerializeField] bool mEnabled = true;

	/// <summary>False while the component is disabled or the button was switched off; switching also toggles its collider, as NGUI does.</summary>
	public bool isEnabled {
		get { return enabled && mEnabled; }
		set {
			mEnabled = value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
		}
	}
}
